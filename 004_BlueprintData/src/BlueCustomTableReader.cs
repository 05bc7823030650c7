/*
 * Declares a table reader implementing IBlueTableReader with an empty public parameterless
 * constructor.
 */
namespace Blueprint.Data
{
    public partial class BlueCustomTableReader : IBlueTableReader
    {
        public BlueCustomTableReader()
        {
        }
    }
}
