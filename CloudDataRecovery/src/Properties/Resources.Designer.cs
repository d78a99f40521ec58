namespace CloudDataRecovery.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CloudDataRecovery.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap download_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("download_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap recovery_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("recovery_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap stop_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("stop_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap trash_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("trash_icon", resourceCulture)));
            }
        }

        internal static System.Drawing.Bitmap update_icon {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("update_icon", resourceCulture)));
            }
        }
    }
}
