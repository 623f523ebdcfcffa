/*
 * Defines two stock movement kinds, entry and exit, with explicit values.
 */
namespace Calnevel.EntityLayer.Enums
{
    public enum StockMovementType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no member.
        /// </summary>
        Entry = 1,
        Exit = 2
    }
}
