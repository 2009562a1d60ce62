/*
 * Names whether a register can only be read or also written.
 */
namespace Sydano.Controls
{
    public enum NumericRegAccessLevel
    {
        ReadOnly = 0,
        ReadAndWrite = 1,
    }

}
