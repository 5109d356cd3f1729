namespace Compiler.Properties {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Compiler.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   このリソース クラスを使用して、すべての検索リソースの現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///    _1 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap _1 {
            get {
                object obj = ResourceManager.GetObject("_1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   _2 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap _2 {
            get {
                object obj = ResourceManager.GetObject("_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   _3 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap _3 {
            get {
                object obj = ResourceManager.GetObject("_3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   _4 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap _4 {
            get {
                object obj = ResourceManager.GetObject("_4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   _5 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap _5 {
            get {
                object obj = ResourceManager.GetObject("_5", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Area1 に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Area1 {
            get {
                object obj = ResourceManager.GetObject("Area1", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Area2 に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Area2 {
            get {
                object obj = ResourceManager.GetObject("Area2", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   IMAGE_ACTION6 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap IMAGE_ACTION6 {
            get {
                object obj = ResourceManager.GetObject("IMAGE_ACTION6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   IMAGE_COMMAND1 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap IMAGE_COMMAND1 {
            get {
                object obj = ResourceManager.GetObject("IMAGE_COMMAND1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   IMAGE_COMMAND6 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap IMAGE_COMMAND6 {
            get {
                object obj = ResourceManager.GetObject("IMAGE_COMMAND6", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   IMAGE_COMMAND9 に類似した System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap IMAGE_COMMAND9 {
            get {
                object obj = ResourceManager.GetObject("IMAGE_COMMAND9", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Package1 に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Package1 {
            get {
                object obj = ResourceManager.GetObject("Package1", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Package3 に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Package3 {
            get {
                object obj = ResourceManager.GetObject("Package3", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Package4 に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Package4 {
            get {
                object obj = ResourceManager.GetObject("Package4", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Package5 に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Package5 {
            get {
                object obj = ResourceManager.GetObject("Package5", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Package6 に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Package6 {
            get {
                object obj = ResourceManager.GetObject("Package6", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Summary に類似した System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static byte[] Summary {
            get {
                object obj = ResourceManager.GetObject("Summary", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
