/*
 * Holds the options for the SQL query execution command: whether the parameter and query panels
 * and their checkboxes are shown, whether toolbar descriptions are shown, the orientation of two
 * splitters, and a list of extra toolbar menus. Each property is a plain get/set over its field.
 * Defaults are set in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace CyroTro.WinForms
{
    /// <summary>
    /// Classe que controla as opções do comando de execução de consulta SQL
    /// </summary>
    public class SOLRITRAFormConsSQLExecOptions
    {
        bool _showParameters;
        bool _showConsSQL;
        bool _showCheckParameters;
        /// <summary>
        /// The constructor does not set this one, so it starts at the field default of false.
        /// </summary>
        bool _showCheckConsSQL;
        bool _showToolbarDesc;
        Orientation _splitParams;
        Orientation _splitMain;
        /// <summary>
        /// Starts as an empty list; the setter accepts any list, including null.
        /// </summary>
        List<SQLMenu> _menus = new List<SQLMenu>();

        public SOLRITRAFormConsSQLExecOptions()
        {
            ShowParameters = false;

            ShowConsSQL = false;

            ShowCheckParameters = false;

            ShowToolbarDesc = true;

            // The defaults split the parameter area vertically and the main area horizontally.
            SplitParams = Orientation.Vertical;

            SplitMain = Orientation.Horizontal;
        }

        public bool ShowParameters
        {
            get { return _showParameters; }
            set { _showParameters = value; }
        }

        public bool ShowConsSQL
        {
            get { return _showConsSQL; }
            set { _showConsSQL = value; }
        }

        public bool ShowCheckParameters
        {
            get { return _showCheckParameters; }
            set { _showCheckParameters = value; }
        }

        public bool ShowCheckConsSQL
        {
            get { return _showCheckConsSQL; }
            set { _showCheckConsSQL = value; }
        }

        public bool ShowToolbarDesc
        {
            get { return _showToolbarDesc; }
            set { _showToolbarDesc = value; }
        }

        public Orientation SplitParams
        {
            get { return _splitParams; }
            set { _splitParams = value; }
        }

        public Orientation SplitMain
        {
            get { return _splitMain; }
            set { _splitMain = value; }
        }

        public List<SQLMenu> Menus
        {
            get { return _menus; }
            set { _menus = value; }
        }

        /// <summary>
        /// Describes one extra toolbar entry: its caption, its image and the handler run when it is
        /// clicked.
        /// </summary>
        public class SQLMenu
        {
            string _nome;
            Image _imagem;
            EventHandler _eventHandler;
            ToolBarButton _button;

            public string Nome
            {
                get { return _nome; }
                set { _nome = value; }
            }
            public Image Imagem
            {
                get { return _imagem; }
                set { _imagem = value; }
            } 
            public EventHandler EventHandler
            {
                get { return _eventHandler; }
                set { _eventHandler = value; }
            }

            /// <summary>
            /// Internal, so only code in this assembly can attach the ToolBarButton created for
            /// this menu.
            /// </summary>
            internal ToolBarButton Button
            {
                get { return _button; }
                set { _button = value; }
            }
        }

    }
}
