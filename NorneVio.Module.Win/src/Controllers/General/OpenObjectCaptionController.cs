/*
 * Adds a ShowTypeNameInOpenObject option to the application model's Options node. When the option
 * is on, the Open Object action is retitled with the class caption of the object to open.
 * ExtendModelInterfaces registers the option, and UpdateActionState applies it each time the
 * action state is refreshed.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win.SystemModule;

namespace NorneVio.Module.Win.Controllers.General
{
    public class OpenObjectCaptionController : OpenObjectController, IModelExtender
    {
        public OpenObjectCaptionController() { }

        protected override void UpdateActionState(object objectToOpen)
        {
            base.UpdateActionState(objectToOpen);
            // This as-cast relies on ExtendModelInterfaces having added IModelOpenObjectOptions to
            // the Options node.
            if ((Application.Model.Options as IModelOpenObjectOptions).ShowTypeNameInOpenObject)
            {
                string defaultText = Application.Model.ActionDesign.Actions["OpenObject"].Caption;

                string captionToDisplay = CaptionHelper.GetLocalizedText("Texts", "OpenObjectWithCaption");
                // With no object, the caption falls back to the model's OpenObject caption.
                // Otherwise, the localized OpenObjectWithCaption text is used as a format string,
                // and its {0} receives the class caption.
                OpenObjectAction.Caption = objectToOpen == null ? defaultText
                    : string.Format(captionToDisplay, CaptionHelper.GetClassCaption(objectToOpen.GetType().FullName));
            }
        }

        public void ExtendModelInterfaces(ModelInterfaceExtenders extenders)
        {
            extenders.Add<IModelOptions, IModelOpenObjectOptions>();
        }
    }
}
