namespace CALRATOR.ModBus.SPISC.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public Settings() {
        }
        
        private void SettingChangingEventHandler(object sender, global::System.Configuration.SettingChangingEventArgs e) {
        }
        
        private void SettingsSavingEventHandler(object sender, global::System.ComponentModel.CancelEventArgs e) {
        }
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("COM1")]
        public string LastUsedCOMPort {
            get {
                return ((string)(this["LastUsedCOMPort"]));
            }
            set {
                this["LastUsedCOMPort"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("АвтоОпрос")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public string LastResultFileName {
            get {
                return ((string)(this["LastResultFileName"]));
            }
            set {
                this["LastResultFileName"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal LastAutoUpdatewInterval {
            get {
                return ((decimal)(this["LastAutoUpdatewInterval"]));
            }
            set {
                this["LastAutoUpdatewInterval"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public decimal LastNumberOfPasses {
            get {
                return ((decimal)(this["LastNumberOfPasses"]));
            }
            set {
                this["LastNumberOfPasses"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool LastExportToExcelState {
            get {
                return ((bool)(this["LastExportToExcelState"]));
            }
            set {
                this["LastExportToExcelState"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4.0")]
        public decimal ResponceTimeout {
            get {
                return ((decimal)(this["ResponceTimeout"]));
            }
            set {
                this["ResponceTimeout"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SlaveSettingsStr {
            get {
                return ((string)(this["SlaveSettingsStr"]));
            }
            set {
                this["SlaveSettingsStr"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool UseGroups {
            get {
                return ((bool)(this["UseGroups"]));
            }
            set {
                this["UseGroups"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int LastDevicce {
            get {
                return ((int)(this["LastDevicce"]));
            }
            set {
                this["LastDevicce"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal LastUsedModbusUnitID {
            get {
                return ((decimal)(this["LastUsedModbusUnitID"]));
            }
            set {
                this["LastUsedModbusUnitID"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LastModemSpeedIndex {
            get {
                return ((int)(this["LastModemSpeedIndex"]));
            }
            set {
                this["LastModemSpeedIndex"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastPhoneNumber {
            get {
                return ((string)(this["LastPhoneNumber"]));
            }
            set {
                this["LastPhoneNumber"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("9600")]
        public int LastCOMPortSpeed {
            get {
                return ((int)(this["LastCOMPortSpeed"]));
            }
            set {
                this["LastCOMPortSpeed"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LastCOMPortParity {
            get {
                return ((int)(this["LastCOMPortParity"]));
            }
            set {
                this["LastCOMPortParity"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int LastCOMPortStopBits {
            get {
                return ((int)(this["LastCOMPortStopBits"]));
            }
            set {
                this["LastCOMPortStopBits"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public decimal LastMaxModemRetry {
            get {
                return ((decimal)(this["LastMaxModemRetry"]));
            }
            set {
                this["LastMaxModemRetry"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSelAOIndexes {
            get {
                return ((string)(this["LastSelAOIndexes"]));
            }
            set {
                this["LastSelAOIndexes"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("32")]
        public decimal AddrFirstCoeffA {
            get {
                return ((decimal)(this["AddrFirstCoeffA"]));
            }
            set {
                this["AddrFirstCoeffA"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public decimal AddrFrqValue {
            get {
                return ((decimal)(this["AddrFrqValue"]));
            }
            set {
                this["AddrFrqValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool UsePreambleS {
            get {
                return ((bool)(this["UsePreambleS"]));
            }
            set {
                this["UsePreambleS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("255")]
        public decimal PreambleSValue {
            get {
                return ((decimal)(this["PreambleSValue"]));
            }
            set {
                this["PreambleSValue"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16437")]
        public decimal GfgA_ArcRecRequestAddr {
            get {
                return ((decimal)(this["GfgA_ArcRecRequestAddr"]));
            }
            set {
                this["GfgA_ArcRecRequestAddr"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public decimal LastBegHour {
            get {
                return ((decimal)(this["LastBegHour"]));
            }
            set {
                this["LastBegHour"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal LastNumberOfRecs {
            get {
                return ((decimal)(this["LastNumberOfRecs"]));
            }
            set {
                this["LastNumberOfRecs"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool GFGAKO_AutoIncrementHourInArh {
            get {
                return ((bool)(this["GFGAKO_AutoIncrementHourInArh"]));
            }
            set {
                this["GFGAKO_AutoIncrementHourInArh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool WriteDateBeforeReadArh {
            get {
                return ((bool)(this["WriteDateBeforeReadArh"]));
            }
            set {
                this["WriteDateBeforeReadArh"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("16444")]
        public decimal LastJEventSelectNumberAddress {
            get {
                return ((decimal)(this["LastJEventSelectNumberAddress"]));
            }
            set {
                this["LastJEventSelectNumberAddress"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string LastSWVer {
            get {
                return ((string)(this["LastSWVer"]));
            }
            set {
                this["LastSWVer"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0")]
        public global::System.Drawing.Point LastLocation {
            get {
                return ((global::System.Drawing.Point)(this["LastLocation"]));
            }
            set {
                this["LastLocation"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("799, 392")]
        public global::System.Drawing.Size LastClientSize {
            get {
                return ((global::System.Drawing.Size)(this["LastClientSize"]));
            }
            set {
                this["LastClientSize"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("100")]
        public decimal PacketPreambleDelayMS {
            get {
                return ((decimal)(this["PacketPreambleDelayMS"]));
            }
            set {
                this["PacketPreambleDelayMS"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public decimal LastArcNumber {
            get {
                return ((decimal)(this["LastArcNumber"]));
            }
            set {
                this["LastArcNumber"] = value;
            }
        }
    }
}
