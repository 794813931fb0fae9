/*
 * Wraps a single object in an internal field.
 */
namespace TORTEZA.FileSystemUIComponent
{
    class TagProperies
    {
        internal object objTag;
    }
}
