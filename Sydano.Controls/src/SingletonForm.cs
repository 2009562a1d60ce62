/*
 * Limits forms to one open instance per runtime type name. A static dictionary of open flags is
 * shared by all instances: Load closes a new form whose type is already marked open and then sets
 * the mark, and FormClosed clears it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace Sydano.Controls
{
    /// <summary>
    /// Déclaration d'une dialog box qui reste unique
    /// </summary>
    public class SingletonForm : Form {

        private readonly String _formName;

        public SingletonForm() {

            // GetType returns the derived type, so each subclass gets its own entry.
            _formName = this.GetType().Name;
            if(!wasOpened.ContainsKey(_formName)) {
                wasOpened[_formName] = false;
            }

            Load        += OnLoad;
            FormClosed  += OnClose;
        }

        private void OnClose(object sender, FormClosedEventArgs e)
        {
            wasOpened[_formName] = false;
        }

        private void OnLoad(object sender, EventArgs e)
        {
            if (wasOpened[_formName]) {
                Close();
            }
            wasOpened[_formName] = true;
        }

        /// <summary>
        /// True while a form of that type is marked open.
        /// </summary>
        private static readonly Dictionary<String, bool> wasOpened = new Dictionary<String, bool>();
    }
}
