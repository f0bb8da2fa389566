/*
 * Holds an image as a Bitmap for use at run time and carries it through XML serialization as the
 * BitmapByteArray property, because the serializer skips the Bitmap itself. The copy constructor
 * clones the source's encoded bytes, so the copy decodes its own Bitmap.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace Autodesk.iLogic.UiBuilderCore.Data
{
    [Serializable]
    public class BitmapSerializable
    {
        public string FileName { get; set; }

        [XmlIgnore]
        public Bitmap Bitmap { get; set; }

        #region Constructors

        public BitmapSerializable()
        { }

        public BitmapSerializable(BitmapSerializable source)
        {
            FileName = source.FileName;
            // Make sure we get a copy of the Bitmap here
            BitmapByteArray = (source.BitmapByteArray.Clone() as byte[]);
        }
        #endregion

        public byte[] BitmapByteArray
        {
			get
            {
				// When there is no image, the getter returns an empty array, and the setter turns
				// that back into a null Bitmap.
				if (Bitmap == null)
					return new byte[0];

                return (byte[])TypeDescriptor.GetConverter(typeof(Bitmap))
                    .ConvertTo(Bitmap, typeof(byte[]));
            }
            set
            {
				if ((value == null) || (value.Length == 0))
				{
					Bitmap = null;
					return;
				}

                Bitmap = new Bitmap(new MemoryStream(value));
            }
        }
    }
}
