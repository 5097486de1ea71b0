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
            // A DBNull IMAGE yields a null reference here, and the row gets a blank image, since
            // the list takes no null and INDEX must keep matching the row position.
            ImageData = row["IMAGE"] as byte[];
            convertedImage = null;
            if (ImageData != null)
              convertedImage = ConvertToImage(ImageData);
            ret.Images.Add(convertedImage ?? new Bitmap(ret.ImageSize.Width, ret.ImageSize.Height));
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
