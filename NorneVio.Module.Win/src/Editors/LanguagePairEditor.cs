/*
 * Shows LanguageCombination lookups with the source language's flag before the text and the
 * target's flag after it, using the lookup's HTML drawing. The flag images are read once from the
 * embedded resources of the assembly holding Customer and cached in
 * SessionParametersUser.FlagImages, so later editors reuse the same collection. CustomDisplayText
 * then wraps each value's display text in image tags named after the languages' Flag values.
 */
using NorneVio.Module.BusinessObjects.Spr;
using NorneVio.Module.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;

namespace NorneVio.Module.Win.Editors {

    [PropertyEditor(typeof(LanguageCombination), "LanguagePairEditor", true)]
    public class LanguagePairEditor : LookupPropertyEditor {

        public LanguagePairEditor(System.Type objectType, DevExpress.ExpressApp.Model.IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore() {
            object editor = base.CreateControlCore();
            if (editor is LookupEdit) {
                LookupEdit leditor = (LookupEdit)editor;
                // Without HTML drawing the <image=...> tags would show as plain text.
                leditor.Properties.AllowHtmlDraw = DefaultBoolean.True;

                // A null cache means no editor has loaded the flags yet.
                ImageCollection imageCollection = SessionParametersUser.FlagImages;
                if (imageCollection == null) {
                    imageCollection = new ImageCollection();
                    string[] resources = System.Reflection.Assembly.GetAssembly(typeof(Customer)).GetManifestResourceNames();
                    foreach (string resource in resources) {
                        if (resource.StartsWith("NorneVio.Module.Images.flags.")) {
                            // A resource named NorneVio.Module.Images.flags.abc.png becomes the
                            // key abc and is loaded through ImageLoader as flags.abc.
                            string flag = resource.Replace(@"NorneVio.Module.Images.flags.", "").Replace(".png", "");
                            imageCollection.AddImage(DevExpress.ExpressApp.Utils.ImageLoader.Instance.GetImageInfo("flags." + flag).Image, flag);
                        }
                    }
                    SessionParametersUser.FlagImages = imageCollection;
                }
                leditor.Properties.HtmlImages = imageCollection;
                leditor.Properties.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler(Properties_CustomDisplayText);
            }

            return editor;
        }

        private void Properties_CustomDisplayText(object sender, CustomDisplayTextEventArgs e) {
            if (e.Value is LanguageCombination) {
                string srLang = string.Empty;
                string trLang = string.Empty;
                LanguageCombination lc = (LanguageCombination)e.Value;
                if (lc.LanguageSource != null) {
                    // The text of Flag must equal an image key from the loading loop for its image
                    // to appear.
                    srLang = lc.LanguageSource.Flag.ToString();
                }

                if (lc.LanguageTarget != null) {
                    trLang = lc.LanguageTarget.Flag.ToString();
                }

                string txt = string.Empty;
                // For flags a and b and text X the result is "<image=a> X <image=b>"; a missing or
                // blank flag drops its tag and its space.
                if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(srLang)) { txt = txt + "<image=" + srLang + "> "; }
                txt = txt + e.DisplayText;
                if (!NorneVio.Module.Helpers.Helpers.IsNullOrWhiteSpace(trLang)) { txt = txt + " <image=" + trLang + ">"; }
                e.DisplayText = txt;
            }
        }
    }
}
