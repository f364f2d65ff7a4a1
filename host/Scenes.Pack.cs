// The scene of the extra pack's download (BundlePackLoader, which PageMsgBox's "DownloadPack" loads):
// its root is the page's layout (uiprefabs/prefabs/bundlepackloader.prefab), holding the message box
// that ResUpdateManager shows when a download step fails (hidden until then).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void BundlePackLoader()
        {
            GameObject page = Object.Instantiate(UIContainer.single.Get("BundlePackLoader"));
            page.name = "BundlePackLoader";
            GameObject box = Object.Instantiate(UIContainer.single.Get("MsgBox"), page.transform);
            box.SetActive(false);
            page.GetComponent<BundlePackLoader>().msgBox = box.GetComponent<PageMsgBox>();
        }
    }
}
