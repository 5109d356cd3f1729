/*
 * Binary records for packages, menu cards, embedded images, events and question entries, each
 * derived from FileIO and handled through Shift-JIS readers and writers. Packages and menu cards
 * hold EventData lists, and each event holds a list of ContentData starts. EventData's constructor
 * argument decides whether system-fire numbers and key codes are part of an event's layout, so
 * owners must create events with the flag that matches the file. ImageData stores a
 * length-prefixed bitmap, and measures and writes it by saving a BMP to a temporary file in the
 * working directory.
 */
namespace Compiler.Data {
    using System;
    using System.Collections.Generic;
    using Specialized = System.Collections.Specialized;

    /// <summary>
    /// Layout: version, name, number, then a 32-bit event count and the events.
    /// </summary>
    public class WidPackage : FileIO
    {
        uint version;
        string name;
        uint number;
        List<EventData> eventList = new List<EventData>();

        public uint Version
        {
            get { return version; }
            set { version = value; }
        }
        public string PackageName
        {
            get { return name; }
            set { name = value; }
        }
        public uint PackageNumber
        {
            get { return number; }
            set { number = value; }
        }
        public List<EventData> Events
        {
            get { return eventList; }
        }


        public WidPackage(){
        }
        public WidPackage(string fullpath) : base(fullpath){
        }

#region FileIO メンバ

        public override void Read(ShiftJisReader r)
        {
            version = r.ReadUInt32();
            name = r.ReadString();
            number = r.ReadUInt32();

            for (uint i = r.ReadUInt32(); i > 0; i--)
            {
                // Package events use fire false, so no system-fire numbers or key codes are read.
                EventData ev = new EventData(false);
                ev.Read(r);
                Events.Add(ev);
            }
        }

        public override void Write(ShiftJisWriter w)
        {
            w.Write(version);
            w.Write(name);
            w.Write(number);

            w.Write(Events.Count);
            foreach (var ev in Events)
                ev.Write(w);
        }

#endregion

    }

    public class MenuData : FileIO
    {
        ImageData image = new ImageData();
        /// <summary>
        /// Read from the record's first byte and written back unchanged; no property exposes it.
        /// </summary>
        byte kindp;
        string name;
        uint version;
        string expression;
        List<EventData> eventList = new List<EventData>();
        string flag;
        uint scale;
        int left;
        int top;
        string imageFile;

        public ImageData Image
        {
            get { return image; }
        }
        public string CardName
        {
            get { return name; }
            set { name = value; }
        }
        public uint Version
        {
            get { return version; }
            set { version = value; }
        }
        public string Expression
        {
            get { return expression; }
            set { expression = value; }
        }
        public List<EventData> Events
        {
            get { return eventList; }
        }
        public string FlagName
        {
            get { return flag; }
            set { flag = value; }
        }
        /// <summary>
        /// Clamped to Const.CardScaleMin..Const.CardScaleMax on set; Read stores the raw value
        /// without clamping.
        /// </summary>
        public uint Scale
        {
            get { return scale; }
            set 
            {
                if (value < Const.CardScaleMin) scale = Const.CardScaleMin;
                else if (value > Const.CardScaleMax) scale = Const.CardScaleMax;
                else scale = value;
            }
        }
        public int Left
        {
            get { return left;}
            set { left = value;}
        }
        public int Top
        {
            get { return top; }
            set { top = value; }
        }
        public string ImageFileName
        {
            get { return imageFile; }
            set { imageFile = value; }
        }

        public MenuData(){
        }


        #region FileIO メンバ

        public override void Read(ShiftJisReader r)
        {
            kindp = r.ReadByte();
            image.Read(r);
            name = r.ReadString();
            version = r.ReadUInt32();
            expression = r.ReadString();

            for (uint i = r.ReadUInt32(); i > 0; i--)
            {
                // Menu events use the parameterless constructor, which sets fire true, so each
                // event also carries system-fire numbers and key codes.
                var ed = new EventData();
                ed.Read(r);
                Events.Add(ed);
            }

            flag = r.ReadString();
            scale = r.ReadUInt32();
            left = r.ReadInt32();
            top = r.ReadInt32();
            imageFile = r.ReadString();
        }

        public override void Write(ShiftJisWriter w)
        {
            w.Write(kindp);
            image.Write(w);
            w.Write(name);
            w.Write(version);
            w.Write(expression);
            
            w.Write(Events.Count);
            foreach (var ev in Events)
                ev.Write(w);
            
            w.Write(flag);
            w.Write(scale);
            w.Write(left);
            w.Write(top);
            w.Write(imageFile);
        }

        #endregion
    }

    /// <summary>
    /// Keeps the bitmap as loaded (imageNotTransparent), a copy with its top-left pixel's colour
    /// made transparent (image), and size, the byte length of its BMP encoding. A size of 0 means
    /// no image.
    /// </summary>
    public class ImageData : FileIO
    {
        System.IO.MemoryStream mstream;
        int size;
        System.Drawing.Bitmap imageNotTransparent;
        System.Drawing.Bitmap image;
        bool noSave = false;

        public bool empty { get { return (size == 0) ? true : false; } }

        /// <summary>
        /// Setting a bitmap recomputes size and rebuilds the transparent copy; null gives size 0
        /// and clears the transparent copy.
        /// </summary>
        public System.Drawing.Bitmap baseBitmap
        {
            get { return imageNotTransparent; }
            set
            {
                imageNotTransparent = value;
                SetupSize();

                if (0 != size)
                {
                    image = (System.Drawing.Bitmap)imageNotTransparent.Clone();
                    image.MakeTransparent(image.GetPixel(0, 0));
                }
                else
                {
                    image = null;
                }
            }
        }
        public System.Drawing.Bitmap bitmap
        {
            get { return image; }
        }
        /// <summary>
        /// With noSave set, Write emits a zero length and no pixel data, so the image reads back as
        /// empty.
        /// </summary>
        public void SetNoSave() { noSave = true; }
        public void SetSave() { noSave = false; }

        /// <summary>
        /// Saves the bitmap as BMP to a timestamped file in the current directory, reads the file's
        /// length and deletes the file. A length above Int32.MaxValue throws, because size is an
        /// int.
        /// </summary>
        private void SetupSize()
        {
            if (null == imageNotTransparent)
            {
                size = 0;
                return;
            }

            string tempfname = "temp_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".bmp";
            imageNotTransparent.Save(tempfname, System.Drawing.Imaging.ImageFormat.Bmp);
            
            System.IO.FileInfo fi = new System.IO.FileInfo(tempfname);
            if (fi.Length > System.Int32.MaxValue)
                throw new Exception();

            size = (int)fi.Length;
            fi.Delete();
            fi = null;
        }

#region FileIO メンバ

        /// <summary>
        /// bmp must not be null, because Clone is called on it before any check.
        /// </summary>
        public ImageData(System.Drawing.Bitmap bmp)
        {
            imageNotTransparent = bmp;

            image = (System.Drawing.Bitmap)imageNotTransparent.Clone();
            image.MakeTransparent(image.GetPixel(0, 0));

            SetupSize();
        }
        public ImageData(){
        }

        /// <summary>
        /// A 32-bit length precedes the image bytes; zero means no image, and nothing more is read.
        /// After the bitmap is decoded, SetupSize replaces size with the length of its BMP
        /// re-encoding, which is what Write later emits.
        /// </summary>
        public override void Read(ShiftJisReader r)
        {
            size = r.ReadInt32();
            if (0 == size) return;

            var data = r.ReadBytes(size);
            mstream = new System.IO.MemoryStream(size);
            mstream.Write(data, 0, size);
            mstream.Position = 0;
            imageNotTransparent = new System.Drawing.Bitmap(mstream);

            SetupSize();

            image = (System.Drawing.Bitmap)imageNotTransparent.Clone();
            image.MakeTransparent(image.GetPixel(0, 0));
        }

        /// <summary>
        /// Recomputes size first, so the length prefix matches the BMP bytes written after it.
        /// </summary>
        public override void Write(ShiftJisWriter w)
        {
            SetupSize();

            if (!noSave)
            {
                w.Write(size);
                if (0 == size)
                    return;
            }
            else
            {
                w.Write(0);
                return;
            }

            string tempfname = "temp_" + DateTime.Now.ToString("yyyyMMdd_HHmmss_fff") + ".bmp";
            imageNotTransparent.Save(tempfname, System.Drawing.Imaging.ImageFormat.Bmp);

            byte[] b = System.IO.File.ReadAllBytes(tempfname);
            // Writes exactly size bytes of the fresh BMP file, matching the length prefix written
            // above.
            w.Write(b, 0, size);

            System.IO.File.Delete(tempfname);
            b = null;
        }
        #endregion
    }

    /// <summary>
    /// fire decides the layout. When false, only the start list is read and written. When true, a
    /// count of system-fire numbers, the numbers themselves and a key-code collection follow.
    /// </summary>
    public class EventData : FileIO
    {
        List<ContentData> startList = new List<ContentData>();
        bool fire;
        List<int> systemFire = new List<int>();
        Specialized.StringCollection keycodeList
            = new Specialized.StringCollection();

        public List<ContentData> Starts
        {
            get { return startList; }
        }
        public List<int> SystemFireNumbers
        {
            get { return systemFire; }
        }
        public Specialized.StringCollection KeyCodes
        {
            get { return keycodeList; }
        }

        /// <summary>
        /// Parameterless construction defaults to the full layout with fire data.
        /// </summary>
        public EventData() : this(true){}
        public EventData(bool isfire){
            fire = isfire;
        }

        #region FileIO メンバ

        /// <summary>
        /// Each 32-bit count is followed by its items, which are appended to the existing Starts
        /// and SystemFireNumbers lists.
        /// </summary>
        public override void Read(ShiftJisReader r)
        {
            for (uint i = r.ReadUInt32(); i > 0; i--)
            {
                ContentData cd = new ContentData();
                cd.Read(r);
                Starts.Add(cd);
            }

            if(fire){
                for (uint i = r.ReadUInt32(); i > 0; i--)
                {
                    SystemFireNumbers.Add(r.ReadInt32());
                }
                keycodeList = r.ReadStringCollection();
            }
        }

        public override void Write(ShiftJisWriter w)
        {
            w.Write(Starts.Count);
            foreach (var cd in Starts)
                cd.Write(w);

            if(fire){
                w.Write(SystemFireNumbers.Count);
                foreach (int i in SystemFireNumbers)
                    w.Write(i);

                w.Write(KeyCodes);
            }
        }

        #endregion
    }

    /// <summary>
    /// Question entries are read as fixed-width strings through ReadXorCharString; Expression and
    /// IsHorizontalChoice are not part of the read layout.
    /// </summary>
    public class GotakuQuestion : FileIO
    {
        public string Question;
        public List<string> Answer = new List<string>();

        public string Expression = null;

        public bool IsHorizontalChoice = false;

        public GotakuQuestion() { }

        #region FileIO メンバ

        public override void Read(Data.ShiftJisReader r)
        {
            // One question of width 116, then exactly five answers of width 28 each, appended to
            // Answer in order.
            Question = r.ReadXorCharString(116);

            for (int i = 0; i < 5; ++i)
            {
                Answer.Add(r.ReadXorCharString(28));
            }
        }

        public override void Write(Data.ShiftJisWriter w)
        {
        }

        #endregion
    }
}
