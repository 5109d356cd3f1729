/*
 * Serializable data for the scenario compiler: a scenario's saved state, a fixed-layout header
 * with a genre name and question count, and a random-selection content entry. Each class derives
 * from FileIO and goes through Shift-JIS reader and writer objects. Each Read consumes fields in
 * exactly the order its Write emits them, so a class's two methods must change together.
 * ScenarioData keeps steps and flags as "name=value" strings that SetStep and SetFlag update in
 * place. RandomSelectContent stores optional fields only when matching bits of its flag byte are
 * set.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Specialized = System.Collections.Specialized;

namespace Compiler.Data {
    public class ScenarioData : FileIO
    {
        /// <summary>
        /// Steps and flags are stored as "name=value" strings; SetStep and SetFlag match an entry
        /// on the text before its first '='.
        /// </summary>
        Specialized.StringCollection stepValueStringList
            = new Specialized.StringCollection();
        Specialized.StringCollection flagValueStringList
            = new Specialized.StringCollection();
        Specialized.StringCollection npcCardStringList
            = new Specialized.StringCollection();
        /// <summary>
        /// NPC and info card collections hold bare names, with no "=value" part; SetInfo adds to
        /// the info collection only when the name is absent.
        /// </summary>
        Specialized.StringCollection infoCardStringList
            = new Specialized.StringCollection();
        short nazo1_0;
        List<CellData> cellList = new List<CellData>();
        string folderpath;
        uint areaNumber;
        string bgmFilename;

        public string ScenarioFolder
        {
            get { return folderpath; }
            set { folderpath = value; }
        }
        public uint AreaNumber
        {
            get { return areaNumber; }
            set { areaNumber = value; }
        }
        public Specialized.StringCollection StepValues
        {
            get { return stepValueStringList;}
            set { stepValueStringList = value;}
        }
        public Specialized.StringCollection FlagValues
        {
            get { return flagValueStringList;}
            set { flagValueStringList = value;}
        }
        public Specialized.StringCollection PossessNpcCards
        {
            get { return npcCardStringList;}
            set { npcCardStringList = value;}
        }
        public Specialized.StringCollection PossessInfoCards
        {
            get { return infoCardStringList;}
            set { infoCardStringList = value;}
        }
        public string BGMFile
        {
            get { return bgmFilename; }
            set { bgmFilename = value; }
        }
        public List<CellData> Cells
        {
            get { return cellList;}
            // A null assignment is ignored, so Cells never becomes null through this setter.
            set { if (value != null) cellList = value;}
        }

        public ScenarioData(){
        }
        /// <summary>
        /// Seeds one "name=initial" entry per step and per flag, in the summary's order; for
        /// example, a step S with initial value 0 becomes "S=0". The NPC and info card collections
        /// start empty.
        /// </summary>
        public ScenarioData(SummaryData summary)
        {
            foreach (StepIndexData step in summary.Steps)
            {
                StepValues.Add(step.StepName + "=" + step.InitialValue);
            }

            foreach (FlagIndexData flag in summary.Flags)
            {
                FlagValues.Add(flag.FlagName + "=" +flag.InitialValue);
            }
        }

        #region FileIO メンバ

        public override void Read(ShiftJisReader r)
        {
            // The leading 16-bit value is not exposed by any property; it is kept only so Write
            // can emit it back in the same place.
            nazo1_0 = r.ReadInt16();

            this.folderpath = r.ReadString();
            this.areaNumber = r.ReadUInt32();
            this.stepValueStringList = r.ReadStringCollection();
            this.flagValueStringList = r.ReadStringCollection();
            this.npcCardStringList = r.ReadStringCollection();
            this.infoCardStringList = r.ReadStringCollection();
            this.bgmFilename = r.ReadString();
            
            // A 32-bit count precedes the cells, and a count of zero reads none. Each cell reads
            // itself from the same reader and is appended to Cells.
            for (uint i = r.ReadUInt32(); i > 0; i--)
            {
                CellData c = new CellData();
                c.Read(r);
                Cells.Add(c);
            }
        }

        public override void Write(ShiftJisWriter w)
        {
            w.Write(nazo1_0);

            w.Write(this.folderpath);
            w.Write(this.areaNumber);
            w.Write(this.StepValues);
            w.Write(this.FlagValues);
            w.Write(this.PossessNpcCards);
            w.Write(this.PossessInfoCards);
            w.Write(this.bgmFilename);

            // The count goes first so Read's counting loop knows how many CellData records follow.
            w.Write(Cells.Count);
            foreach (var c in Cells)
                c.Write(w);
        }

        #endregion

        /// <summary>
        /// Replaces the first entry whose name part equals name, or appends a new entry when none
        /// matches. Example: with ["A=0", "B=1"], SetStep("B", 5) gives ["A=0", "B=5"], while
        /// SetStep("C", 2) appends "C=2". The comparison is ordinal and case-sensitive.
        /// </summary>
        public void SetStep(string name, int value)
        {
            for (int i = 0; i < StepValues.Count; ++i)
            {
                string[] temp = StepValues[i].Split('=');
                if (temp[0].Equals(name))
                {
                    StepValues[i] = name + "=" + value;
                    return;
                }
            }

            StepValues.Add(name + "=" + value);
        }
        /// <summary>
        /// Same replace-or-append rule as SetStep, applied to FlagValues.
        /// </summary>
        public void SetFlag(string name, int value)
        {
            for (int i = 0; i < FlagValues.Count; ++i)
            {
                string[] temp = FlagValues[i].Split('=');
                if (temp[0].Equals(name))
                {
                    FlagValues[i] = name + "=" + value;
                    return;
                }
            }

            FlagValues.Add(name + "=" + value);
        }
        /// <summary>
        /// Adds name only when no equal entry exists, so repeated calls leave a single copy.
        /// </summary>
        public void SetInfo(string name)
        {
            foreach (string s in PossessInfoCards)
            {
                if (s.Equals(name))
                    return;
            }

            PossessInfoCards.Add(name);
        }
    }

    /// <summary>
    /// Read parses a fixed-width record; the Seek calls skip bytes, relative to the current
    /// position, whose values are not kept.
    /// </summary>
    public class GotakuHeader : FileIO
    {
        public string genreName;
        public ushort questionCnt;
        ushort skip;
        public string playerFileName;
        string magicCode;

        public GotakuHeader() { }

        #region FileIO メンバ

        public override void Read(ShiftJisReader r)
        {
            var s = r.BaseStream;

            // ジャンル名
            genreName = r.ReadCharString(16);
            // Skips two bytes between the genre name and the question count.
            s.Seek(2, System.IO.SeekOrigin.Current);

            // 問題数
            questionCnt = r.ReadUInt16();

            // 段位(使用しない)
            skip = r.ReadUInt16();

            // プレイヤー画像ファイル名
            playerFileName = r.ReadCharString(12);

            // 識別コード
            magicCode = r.ReadCharString(8);
            // Skips the remainder of the record, so the stream ends up positioned after the whole
            // header.
            s.Seek(214, System.IO.SeekOrigin.Current);
        }

        public override void Write(ShiftJisWriter w)
        {
        }

        #endregion
    }

    /// <summary>
    /// b, b2 and ui come from BaseContent; here b holds the selection target, b2 the target state
    /// and ui the lower level bound.
    /// </summary>
    public class RandomSelectContent : BaseContent
    {
        public ランダム選択対象 Target { get { return (Data.ランダム選択対象)b; } }

        #region Flag Control

        byte flag;

        /// <summary>
        /// Bit 0x01 of flag says a level range is stored, and bit 0x02 says a state byte is stored.
        /// </summary>
        public bool WithLevel { get { return (flag & 0x01) != 0; } }
        
        const uint TARGET_MIN_LEVEL = 1;
        const uint TARGET_MAX_LEVEL = 99;
        /// <summary>
        /// Both bounds clamp to 1–99 on set: 0 becomes 1 and 150 becomes 99.
        /// </summary>
        public uint LevelFrom
        {
            get { return ui; }
            set 
            {
                if (value < TARGET_MIN_LEVEL)
                    ui = TARGET_MIN_LEVEL;
                else if (value > TARGET_MAX_LEVEL)
                    ui = TARGET_MAX_LEVEL;
                else
                    ui = value;
            }
        }

        uint uiTo;
        public uint LevelTo
        {
            get { return uiTo; }
            set
            {
                if (value < TARGET_MIN_LEVEL)
                    uiTo = TARGET_MIN_LEVEL;
                else if (value > TARGET_MAX_LEVEL)
                    uiTo = TARGET_MAX_LEVEL;
                else
                    uiTo = value;
            }
        }

        public bool WithState { get { return (flag & 0x02) != 0; } }

        public 選択対象状態 State { get { return (選択対象状態)b2; } }

        #endregion

        /// <summary>
        /// Both bounds start at 1, so they are inside the clamped range even when no level data is
        /// read.
        /// </summary>
        public RandomSelectContent() : base(ContentType.RandomSelect) { ui = 1; uiTo = 1; }

        #region FileIO メンバ

        /// <summary>
        /// Optional fields follow the flag byte in a fixed order. With flag 0x03 the record is b,
        /// flag, the two UInt32 bounds, then b2; with flag 0 it is just b and flag.
        /// </summary>
        public override void Read(ShiftJisReader r)
        {
            b = r.ReadByte();
            flag = r.ReadByte();

            if (WithLevel)
            {
                ui = r.ReadUInt32();
                uiTo = r.ReadUInt32();
            }

            if (WithState)
            {
                b2 = r.ReadByte();
            }
        }

        /// <summary>
        /// Mirrors Read, so the flag bits decide which of ui, uiTo and b2 are written.
        /// </summary>
        public override void Write(ShiftJisWriter w)
        {
            w.Write(b);
            w.Write(flag);

            if (WithLevel)
            {
                w.Write(ui);
                w.Write(uiTo);
            }
            
            if (WithState)
            {
                w.Write(b2);
            }
        }

        #endregion
    }
}
