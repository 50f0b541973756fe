/*
 * Fills a model node with a fixed list of font-family options in the order listed. Each option's
 * node id and FontName are the same string.
 */
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model;

namespace NorneVio.Module.Win.Controllers.General
{
    public class FontFamilyOptionsNodesGenerator : ModelNodesGeneratorBase
    {      
        protected override void GenerateNodesCore(ModelNode node)
        {
            AddFontFamilyOption(node, "Segoe UI Semilight");
            AddFontFamilyOption(node, "Segoe UI");
            AddFontFamilyOption(node, "Arial");
            AddFontFamilyOption(node, "Calibri");
            AddFontFamilyOption(node, "Courier New");
            AddFontFamilyOption(node, "Tahoma");
            AddFontFamilyOption(node, "Times New Roman");
        }

        private void AddFontFamilyOption(ModelNode node, string caption)
        {
            // Because the caption is also the node id, each font name must be unique within the
            // node.
            var n = node.AddNode<IModelFontFamilyOption>(caption);
            n.FontName = caption;
        }
    }
}
