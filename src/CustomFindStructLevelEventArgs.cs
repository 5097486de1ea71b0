/*
 * Carries event data for one level lookup: a value, key, level index, field name, a source row and
 * a level row, all fixed when the object is built. A handler can set IsParent, and doing so also
 * sets Customized, so code reading the args can tell an explicit choice from the default.
 */
using System;
namespace CyroTro.WinForms
{
    public class CustomFindStructLevelEventArgs : EventArgs
    {
        /// <summary>
        /// Stays false until the IsParent setter runs, and no other member writes it.
        /// </summary>
        private bool _customized = false;
        private bool _isParent = false;
        public bool Customized
        {
            get
            {
                return _customized;
            }
        }
        public bool IsParent
        {
            get
            {
                return _isParent;
            }
            set
            {
                // Any assignment marks the args as customized, so setting IsParent to false still
                // differs from never setting it.
                _customized = true;
                _isParent = value;
            }
        }
        private string _value;
        public string Value
        {
            get
            {
                return _value;
            }
        }
        private string _key;
        public string Key
        {
            get
            {
                return _key;
            }
        }
        private int _levelIndex;
        public int LevelIndex
        {
            get
            {
                return _levelIndex;
            }
        }
        private string _fieldName;
        public string FieldName
        {
            get
            {
                return _fieldName;
            }
        }
        private System.Data.DataRow _row;
        public System.Data.DataRow Row
        {
            get
            {
                return _row;
            }
        }
        private System.Data.DataRow _levelRow;
        public System.Data.DataRow LevelRow
        {
            get
            {
                return _levelRow;
            }
        }
        /// <summary>
        /// Stores all six arguments as given, with no null or range checks.
        /// </summary>
        public CustomFindStructLevelEventArgs(string value, string key, int levelIndex, string fieldName, System.Data.DataRow row, System.Data.DataRow levelRow)
        {
            _value = value;
            _key = key;
            _levelIndex = levelIndex;
            _fieldName = fieldName;
            _row = row;
            _levelRow = levelRow;
        }
    }
}
