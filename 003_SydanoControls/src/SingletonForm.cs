using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Sydano.Controls
{
    /// <summary>
    /// Déclaration d'une dialog box qui reste unique
    /// </summary>
    public class SingletonForm : Form {

        private readonly String __formName;

        public SingletonForm() {

            __formName = this.GetType().Name;
            if(!wasOpened.ContainsKey(__formName)) {
                wasOpened[__formName] = false;
            }

            Load        += OnLoad;
            FormClosed  += OnClose;
        }

        private void OnClose(object sender, FormClosedEventArgs e)
        {
            wasOpened[__formName] = false;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if (wasOpened[__formName]) {
                Close();
            }
            wasOpened[__formName] = true;
        }

        private static readonly Dictionary<String, bool> wasOpened = new Dictionary<String, bool>();
    }
}
