using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CyroTro.WinForms
{
    public class WinDataImages : DataImages
    {
        public WinDataImages(DataSet dataSet)
          : base(dataSet)
        {
        }

        /// <summary>
        /// Returns null when there are no images; one entry per row, in row order, so INDEX must
        /// match row position.
        /// </summary>
        public ImageList GetImageList()
        {
          if (Count == 0)
            return null;
          
          ImageList ret = new ImageList();
          byte[] ImageData;
          Image convertedImage;

          foreach (DataRow row in Table.Rows)
          {
            // A DBNull IMAGE would fail this cast, since only a null reference is checked.
            ImageData = (byte[])row["IMAGE"];
            convertedImage = null;
            if (ImageData != null)
              convertedImage = ConvertToImage(ImageData);
            ret.Images.Add(convertedImage);
          }

          return ret;
        }

        /// <summary>
        /// Returns -1 when no row matches the group and id.
        /// </summary>
        public int GetImageIndex(string group, object id)
        {
            DataRow foundRow = GetDataRow(group, id);
            if (foundRow != null)
                return (int)foundRow["INDEX"];
            else
                return -1;
        }

        public int GetImageIndex(object id)
        {
            return GetImageIndex("", id);
        }
    };
}
