/*
 * Keeps a bitmap value both as decoded WriteableBitmap pixels and, when known, as the encoded
 * bytes they came from, and exposes it to XmlSerializer as a Base64 string. Byte input comes from
 * the byte[] constructor or the ValueXml setter. It is decoded through a BitmapImage reading a
 * MemoryStream and then wrapped in a WriteableBitmap. On the way out, GetData hands back the
 * stored bytes or re-encodes the pixels as PNG, and both ValueXml and ValueAsBitmapImage read
 * through it. Assigning Value drops the stored bytes, so later output is encoded from the new
 * pixels.
 */
using System.Windows.Media.Imaging;
using System.IO;
using System;

namespace DataUniversalWebOld.Values
{
    public class DataValueBitmap : DataValueExtBase
    {
        /// <summary>
        /// Null until a constructor or setter supplies a bitmap; while null, SizeX and SizeY report
        /// 0 and ValueXml writes an empty string.
        /// </summary>
        protected WriteableBitmap value = null;
        /// <summary>
        /// Encoded image bytes, set only by the byte[] and copying constructors and the ValueXml
        /// setter. The Value setter resets them to null.
        /// </summary>
        byte[] data = null;

        // По умолчанию
        public DataValueBitmap()
        {
            // Every constructor tags the instance as Data with value type Bitmap.
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Bitmap;
        }

        // По имени
        public DataValueBitmap(string name)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Bitmap;
        }

        // По имени и начальному значению
        public DataValueBitmap(string name, WriteableBitmap value)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Bitmap;
            this.value = value;
        }

        // По имени и начальному значению
        public DataValueBitmap(string name, byte[] data)
            : base(name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Bitmap;
            // Kept so GetData can return these exact bytes without re-encoding the decoded image.
            this.data = data;


            BitmapImage bitmapImage = new BitmapImage();

            // StreamSource has to be assigned between BeginInit and EndInit; EndInit finishes
            // initialising the image from the stream.
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = new MemoryStream(data);
            bitmapImage.EndInit();
            // The WriteableBitmap copy gives the instance pixels it can modify independently of
            // the BitmapImage.
            this.value = new WriteableBitmap(bitmapImage);
        }


        // Копирующий конструктор
        public DataValueBitmap(DataValueBitmap source)
            : base(source.name)
        {
            type.dataType = DataValueType.EnumDataType.Data;
            type.valueType = DataValueType.EnumValueType.Bitmap;
            // Clone gives the copy its own pixel buffer, so drawing into one instance's bitmap
            // leaves the other unchanged.
            this.value = source.value != null ? source.value.Clone() : null;
            // The encoded byte array is shared by reference with the source, not duplicated.
            this.data = source.data;
        }

        // Encoded bytes of the bitmap: data if present, otherwise value encoded as PNG
        private byte[] GetData()
        {
            // Stored bytes win over re-encoding; with no bitmap the field is returned as it is,
            // for example null after Value has been set to null.
            if (data != null || value == null) return data;
            // The bytes are encoded from the current pixels, not from the ones originally loaded,
            // and PNG keeps those pixels without loss.
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(value));
            using (MemoryStream stream = new MemoryStream())
            {
                // ToArray returns a copy of the written bytes, so the array stays valid after the
                // stream is disposed.
                encoder.Save(stream);
                return stream.ToArray();
            }
        }


        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение          
        [System.Xml.Serialization.XmlIgnore]
        public WriteableBitmap Value
        {
            get
            {
                return value;
            }
            set
            {
                this.value = value;
                change = true;
                // Clearing the bytes forces GetData to encode the new bitmap instead of returning
                // the bytes of the old one.
                data = null;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Значение
        //-------------------------------------------------------------------
        // Значение          
        [System.Xml.Serialization.XmlIgnore]
        public BitmapImage ValueAsBitmapImage
        {
            get
            {
                // A fresh BitmapImage is decoded from GetData on each read, so a returned image
                // does not follow later changes to Value.
                BitmapImage bitmapImage = new BitmapImage();

                bitmapImage.BeginInit();             
                bitmapImage.StreamSource = new MemoryStream(GetData());
                bitmapImage.EndInit();
                return bitmapImage;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Размер по X
        //-------------------------------------------------------------------
        // Размер по X
        [System.Xml.Serialization.XmlIgnore]
        public int SizeX
        {
            get
            {
                if (value != null) return value.PixelWidth;
                else return 0;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Размер по Y
        //-------------------------------------------------------------------
        // Размер по Y
        [System.Xml.Serialization.XmlIgnore]
        public int SizeY
        {
            get
            {
                if (value != null) return value.PixelHeight;
                else return 0;
            }
        }

        //-------------------------------------------------------------------
        // Свойство: Значение XML
        //-------------------------------------------------------------------
        // Значение XML
        [System.Xml.Serialization.XmlElement("Value")]
        public string ValueXml
        {
            get
            {
                // Empty when there is no bitmap; otherwise Base64 of the stored bytes or of a PNG
                // encoding of the pixels.
                if (value == null) return string.Empty; 
                else return Convert.ToBase64String(GetData());
            }
            set
            {
                // The decoded bytes are kept, so the next read of ValueXml returns the same Base64
                // text instead of a PNG re-encoding.
                data = Convert.FromBase64String(value);

                BitmapImage bitmapImage = new BitmapImage();

                bitmapImage.BeginInit();
                bitmapImage.StreamSource = new MemoryStream(data);
                bitmapImage.EndInit();

                this.value = new WriteableBitmap(bitmapImage);
            }
        }

    }
}
