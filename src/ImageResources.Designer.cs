[System.Diagnostics.DebuggerNonUserCodeAttribute()]
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
internal sealed class ImageResources {
    
    private static global::System.Resources.ResourceManager m_resourceManager;
    
    private static global::System.Globalization.CultureInfo m_resourceCulture;
    
    [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
    internal ImageResources() {
    }

    internal static global::System.Resources.ResourceManager GetResourceManager() {
        if ((m_resourceManager == null)) {
            global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringDecoder.Decode(1391274399), typeof(ImageResources).Assembly);
            m_resourceManager = temp;
        }
        return m_resourceManager;
    }

    internal static global::System.Globalization.CultureInfo GetCulture() {
        return m_resourceCulture;
    }

    internal static void SetCulture(global::System.Globalization.CultureInfo value) {
        m_resourceCulture = value;
    }

    internal static System.Drawing.Bitmap GetImage001() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274069), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage002() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274080), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage003() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274097), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage004() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391273999), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage005() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274010), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage006() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274025), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage007() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274042), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage008() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274191), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage009() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274193), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage010() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274212), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage011() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274230), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage012() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274119), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage013() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274134), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage014() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274169), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage015() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274825), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage016() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274842), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage017() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274858), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage018() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274855), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage019() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274867), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage020() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274767), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage021() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274776), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage022() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274787), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage023() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274809), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage024() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274954), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage025() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274970), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage026() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274964), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage027() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275000), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage028() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274887), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage029() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274908), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage030() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274920), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage031() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391286356), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage032() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274940), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage033() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274573), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage034() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274585), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage035() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274582), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage036() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274593), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage037() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274622), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage038() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274505), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage039() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274522), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage040() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274542), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage041() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274544), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage042() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274690), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage043() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391286370), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage044() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274716), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Icon GetIcon() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274728), m_resourceCulture);
        return ((System.Drawing.Icon)(obj));
    }

    internal static System.Drawing.Bitmap GetImage045() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274725), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage046() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274737), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage047() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274636), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage048() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274648), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage049() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274645), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage050() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391274662), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage051() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275337), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage052() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275334), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage053() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275344), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage054() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275373), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage055() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275385), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage056() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275382), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage057() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275269), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage058() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275281), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage059() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275296), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage060() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275465), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage061() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275473), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage062() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275512), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage063() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391286399), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage064() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275510), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage065() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275397), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage066() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275435), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage067() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391286366), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage068() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275425), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage069() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275442), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage070() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275086), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage071() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391280250), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static byte[] GetBinary() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275100), m_resourceCulture);
        return ((byte[])(obj));
    }

    internal static System.Drawing.Bitmap GetImage072() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275104), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage073() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275127), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage074() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275033), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage075() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275051), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage076() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275041), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage077() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275058), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage078() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275215), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage079() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275226), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage080() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275241), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage081() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275259), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage082() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275253), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage083() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275141), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage084() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275178), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage085() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275198), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage086() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275846), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage087() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275859), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage088() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275877), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage089() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275888), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage090() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391286283), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage091() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275777), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage092() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275806), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage093() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275819), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage094() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275814), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage095() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275979), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage096() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275998), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage097() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391276008), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage098() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391276005), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage099() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391276017), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage100() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275918), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage101() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275933), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage102() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275945), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage103() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275942), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage104() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275964), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage105() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275598), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage106() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275608), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage107() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275627), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage108() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275635), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage109() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275530), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage110() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275520), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage111() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391285717), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage112() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275539), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }

    internal static System.Drawing.Bitmap GetImage113() {
        object obj = GetResourceManager().GetObject(StringDecoder.Decode(1391275561), m_resourceCulture);
        return ((System.Drawing.Bitmap)(obj));
    }
}
