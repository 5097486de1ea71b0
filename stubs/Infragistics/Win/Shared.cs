// Stand-in for the Infragistics WinForms suite: only the members this project calls, built on standard Windows Forms.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>A setting that may be left to the control's default.</summary>
    public enum DefaultableBoolean
    {
        Default,
        True,
        False
    }

    /// <summary>Horizontal alignment of a text.</summary>
    public enum HAlign
    {
        Default,
        Left
    }

    /// <summary>
    /// Colours, alignment and font of one part of a control. Unset colours are Color.Empty and
    /// leave the control's own colours.
    /// </summary>
    public class Appearance
    {
        private Color backColor = Color.Empty;
        private Color foreColor = Color.Empty;
        private HAlign textHAlign = HAlign.Default;
        private readonly FontData fontData;

        internal event EventHandler Changed;

        public Appearance()
        {
            fontData = new FontData(this);
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; OnChanged(); }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; OnChanged(); }
        }

        public HAlign TextHAlign
        {
            get { return textHAlign; }
            set { textHAlign = value; OnChanged(); }
        }

        public FontData FontData
        {
            get { return fontData; }
        }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        /// <summary>The font described by FontData, or baseFont where nothing is set.</summary>
        internal Font ResolveFont(Font baseFont)
        {
            if (string.IsNullOrEmpty(fontData.Name) && fontData.SizeInPoints <= 0)
                return baseFont;
            string name = string.IsNullOrEmpty(fontData.Name) ? baseFont.Name : fontData.Name;
            float size = fontData.SizeInPoints > 0 ? fontData.SizeInPoints : baseFont.SizeInPoints;
            return new Font(name, size, baseFont.Style, GraphicsUnit.Point);
        }
    }

    /// <summary>Font name and size of an Appearance; empty values keep the control's font.</summary>
    public class FontData
    {
        private readonly Appearance owner;
        private string name;
        private float sizeInPoints;

        internal FontData(Appearance owner)
        {
            this.owner = owner;
        }

        public string Name
        {
            get { return name; }
            set { name = value; owner.OnChanged(); }
        }

        public float SizeInPoints
        {
            get { return sizeInPoints; }
            set { sizeInPoints = value; owner.OnChanged(); }
        }
    }

    /// <summary>
    /// A part of a control on screen. SelectableItem is the object the part shows (a grid row or
    /// cell), or null for parts that show none.
    /// </summary>
    public class UIElement
    {
        private readonly Func<Point, UIElement> hitTest;
        private readonly object selectableItem;

        internal UIElement(object selectableItem, Func<Point, UIElement> hitTest)
        {
            this.selectableItem = selectableItem;
            this.hitTest = hitTest;
        }

        public object SelectableItem
        {
            get { return selectableItem; }
        }

        /// <summary>The deepest part under point (client coordinates), or null outside.</summary>
        public UIElement ElementFromPoint(Point point)
        {
            return hitTest != null ? hitTest(point) : null;
        }
    }

    /// <summary>The list of values a drop-down offers.</summary>
    public class ValueList
    {
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();

        public ValueListItemsCollection ValueListItems
        {
            get { return items; }
        }

        /// <summary>Index of the first item whose text equals text (ignoring case), or -1.</summary>
        public int FindString(string text)
        {
            for (int i = 0; i < items.Count; i++)
                if (string.Compare(items.GetText(i), text, StringComparison.CurrentCultureIgnoreCase) == 0)
                    return i;
            return -1;
        }
    }

    /// <summary>Items of a ValueList: a value and the text shown for it.</summary>
    public class ValueListItemsCollection
    {
        private readonly List<KeyValuePair<object, string>> items = new List<KeyValuePair<object, string>>();

        internal int Count
        {
            get { return items.Count; }
        }

        internal void Add(object value, string text)
        {
            items.Add(new KeyValuePair<object, string>(value, text));
        }

        internal string GetText(int index)
        {
            return items[index].Value;
        }

        internal object GetValue(int index)
        {
            return items[index].Key;
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }
    }
}
