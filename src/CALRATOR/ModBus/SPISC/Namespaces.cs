// Namespaces that Form1.cs (CALRATOR.Utils) and Form1.3.cs / Form1.4.cs (TFG_GFG_OldProto) name
// in their using directives. No type the program uses is provably from either, so both are
// declared empty, only so that those directives resolve.

namespace CALRATOR.Utils
{
}

namespace TFG_GFG_OldProto
{
}
