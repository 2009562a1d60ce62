/*
 * Two enums: a three-state value and a two-way button kind.
 */
namespace Sydano.Controls
{
    public enum SydanoLedPushButtonValue
    {
        /// <summary>
        /// Zero, so an unassigned field of this enum defaults here.
        /// </summary>
        Uninitial = 0,
        Off = 1,
        On = 2,
    }

    public enum SydanoLedPushButtonType
    {
        LedOnly = 0,
        LedPushButton,
    }
}
