using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Sydano.Logger;

namespace Sydano.Controls
{
    public enum NumericRegAccessLevel
    {
        ReadOnly = 0,
        ReadAndWrite = 1,
    }

}
