/*
 * Declares a table writer implementing IBlueTableWriter with an empty public parameterless
 * constructor.
 */
namespace Blueprint.Data
{
    public partial class BlueCustomTableWriter : IBlueTableWriter
    {
        public BlueCustomTableWriter()
        {
        }
    }
}
