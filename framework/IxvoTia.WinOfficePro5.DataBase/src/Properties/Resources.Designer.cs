namespace IxvoTia.WinOfficePro5.DataBase.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("IxvoTia.WinOfficePro5.DataBase.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static System.Drawing.Bitmap Block_16
        {
            get
            {
                object obj = ResourceManager.GetObject("Block_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Check_16
        {
            get
            {
                object obj = ResourceManager.GetObject("Check_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Cut_16
        {
            get
            {
                object obj = ResourceManager.GetObject("Cut_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBBackup_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBBackup_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBreadOnly_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBreadOnly_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBreadOnlyOffline_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBreadOnlyOffline_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBreadOnlyOfflinePending_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBreadOnlyOfflinePending_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBreadOnlyPending_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBreadOnlyPending_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBreadWrite_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBreadWrite_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBreadWriteOffline_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBreadWriteOffline_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap DBReorganize_16
        {
            get
            {
                object obj = ResourceManager.GetObject("DBReorganize_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Delete_16
        {
            get
            {
                object obj = ResourceManager.GetObject("Delete_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap EditButton_16
        {
            get
            {
                object obj = ResourceManager.GetObject("EditButton_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Logo_W1_64
        {
            get
            {
                object obj = ResourceManager.GetObject("Logo_W1_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Paste_16
        {
            get
            {
                object obj = ResourceManager.GetObject("Paste_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Verify_Document_64
        {
            get
            {
                object obj = ResourceManager.GetObject("Verify_Document_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Bitmap Wizard_64
        {
            get
            {
                object obj = ResourceManager.GetObject("Wizard_64", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
