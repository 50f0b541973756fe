/*
 * Fills a model node with a fixed list of font-size options in the order listed. Each option's
 * node id and Caption are the size written with an invariant decimal point.
 */
using System.Globalization;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model;

namespace NorneVio.Module.Win.Controllers.General
{
    public class FontSizeOptionsNodesGenerator : ModelNodesGeneratorBase
    {
        protected override void GenerateNodesCore(ModelNode node)
        {
            AddFontSizeOption(node, 8);
            AddFontSizeOption(node, 8.25);
            AddFontSizeOption(node, 9);
            AddFontSizeOption(node, 10);
            AddFontSizeOption(node, 11);
            AddFontSizeOption(node, 12);
            AddFontSizeOption(node, 14);
        }

        private void AddFontSizeOption(ModelNode node, double size)
        {
            string caption = size.ToString(CultureInfo.InvariantCulture);
            var n = node.AddNode<IModelFontSizeOption>(caption);
            n.Caption = caption;
            n.FontSize = size;
        }
    }
}
