using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace CALRATOR.ModBusAPI
{
    /// <summary>
    /// Objects to text and back (binary serialization in Base64): saved settings and .rmap
    /// register maps.
    /// </summary>
    public static class ObjToStr
    {
        /// <summary>
        /// Null if the object cannot be serialized.
        /// </summary>
        public static string SerializeToString(object o)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    new BinaryFormatter().Serialize(ms, o);
                    return Convert.ToBase64String(ms.ToArray());
                }
            }
            catch
            {
                return null;
            }
        }

        public static void SerializeToString(object o, out string s)
        {
            s = SerializeToString(o);
        }

        /// <summary>
        /// Null for an empty string or text that is no serialized object.
        /// </summary>
        public static object DeserializeFromString(string s)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(s)))
                {
                    return new BinaryFormatter().Deserialize(ms);
                }
            }
            catch
            {
                return null;
            }
        }
    }
}
