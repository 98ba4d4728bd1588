/*
 * Static helpers that show and hide one shared UserDialogs loading overlay; each Show call should
 * be matched by HideLoading.
 */
using Acr.UserDialogs;

namespace RenteVan.Classes
{
    class clsCommon
    {
        public static void ShowLoading()
        {
            UserDialogs.Instance.ShowLoading("Loading");
        }

        public static void ShowLoading(string strtext)
        {
            UserDialogs.Instance.ShowLoading(strtext);
        }

        public static void HideLoading()
        {
            UserDialogs.Instance.HideLoading();
        }
    }
}
