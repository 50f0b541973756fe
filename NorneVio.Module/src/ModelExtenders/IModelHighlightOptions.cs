/*
 * Extender registered on the model's Options node. It holds no values of its own yet; the
 * registration keeps the node shape that saved user models expect.
 */

namespace NorneVio.Module.ModelExtenders
{
    public interface IModelHighlightOptions
    {
    }
}
