namespace UpdateClient.Properties {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("UpdateClient.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        internal static string App_settings {
            get {
                return ResourceManager.GetString("App_settings", resourceCulture);
            }
        }

        internal static string Ftps_Proxy_settings {
            get {
                return ResourceManager.GetString("Ftps_Proxy_settings", resourceCulture);
            }
        }

        internal static string Https_Proxy_settings {
            get {
                return ResourceManager.GetString("Https_Proxy_settings", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Bitmap HvdcBitmap {
            get {
                object obj = ResourceManager.GetObject("hvdc", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon hvdcIcon {
            get {
                object obj = ResourceManager.GetObject("hvdcIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon belveliaIcon {
            get {
                object obj = ResourceManager.GetObject("belveliaIcon", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Bitmap Refresh {
            get {
                object obj = ResourceManager.GetObject("Refresh", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
    }
}
