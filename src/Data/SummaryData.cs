/*
 * Reads and writes a scenario summary record: label image, name, description, author, required
 * coupons, a packed area/version value, step and flag definitions, an extra int and two difficulty
 * bounds. Read and Write handle the fields in the same order and hand the image, each
 * StepIndexData and each FlagIndexData to their own Read or Write. The difficulty bounds are
 * optional on input but always written, so loading an older record and saving it adds them.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;

namespace Compiler.Data
{
    /// <summary>
    /// シナリオの説明・ラベル設定ファイルを扱うクラス
    /// </summary>
    public class SummaryData : FileIO
    {
        private ImageData image = new ImageData();

        private string scenario;

        private string expression;

        private string author;

        private StringCollection needCoupon = new StringCollection();

        private uint needCouponCount;

        /// <summary>
        /// Area number and version share this field as area + version * Const.VersionOffset; the
        /// Version and AreaNumber properties split it back apart with division and remainder.
        /// </summary>
        private uint areaANDversion;

        private List<StepIndexData> stepList = new List<StepIndexData>();

        private List<FlagIndexData> flagList = new List<FlagIndexData>();

        /// <summary>
        /// Read and written as is so that the fields after it stay aligned; no property exposes it.
        /// </summary>
        private int nazo0;

        /// <summary>
        /// Both stay 0 when the record ends before the difficulty bounds.
        /// </summary>
        private uint levelLow;
        private uint levelHigh;

        /// <summary>
        /// ラベル画像
        /// </summary>
        public ImageData Image
        {
            get { return image; }
        }

        /// <summary>
        /// シナリオ名
        /// </summary>
        public string ScenarioName
        {
            get { return scenario; }
            set { scenario = value; }
        }

        /// <summary>
        /// シナリオ詳細説明
        /// </summary>
        public string ScenarioExpression
        {
            get { return expression; }
            set { expression = value; }
        }

        /// <summary>
        /// 製作元
        /// </summary>
        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        /// <summary>
        /// 必要クーポン
        /// </summary>
        public StringCollection NeedCoupons
        {
            get { return needCoupon; }
        }

        /// <summary>
        /// 必要クーポンの枚数
        /// </summary>
        public uint NeedCouponCount
        {
            get { return needCouponCount; }
            set { needCouponCount = value; }
        }

        /// <summary>
        /// バージョン
        /// </summary>
        public uint Version
        {
            get { return areaANDversion / Const.VersionOffset; }
            // Rebuilds the packed value from the current AreaNumber, which survives unchanged only
            // while it is below Const.VersionOffset.
            set { areaANDversion = AreaNumber + value * Const.VersionOffset; }
        }

        /// <summary>
        /// エリア番号
        /// </summary>
        public uint AreaNumber
        {
            get { return areaANDversion % Const.VersionOffset; }
            // Keeps the current Version; an area of Const.VersionOffset or more would spill into
            // the version part the next time the packed value is split.
            set { areaANDversion = value + Version * Const.VersionOffset; }
        }

        /// <summary>
        /// ステップ設定
        /// </summary>
        public List<StepIndexData> Steps
        {
            get { return stepList; }
        }

        /// <summary>
        /// 旗数設定
        /// </summary>
        public List<FlagIndexData> Flags
        {
            get { return flagList; }
        }

        /// <summary>
        /// 7/3～ 難易度下限
        /// </summary>
        public uint LevelLow
        {
            get { return levelLow; }
            set { levelLow = value; }
        }
        /// <summary>
        /// 7/3～ 難易度上限
        /// </summary>
        public uint LevelHigh
        {
            get { return levelHigh; }
            set { levelHigh = value; }
        }

        public SummaryData()
        {
        }

        public SummaryData(string fullpath)
            : base(fullpath)
        {
        }

        public override void Read(ShiftJisReader r)
        {
            image.Read(r);
            scenario = r.ReadString();
            // The description uses the CRLF string variant, matched by WriteCRLF in Write.
            expression = r.ReadStringCRLF();
            author = r.ReadString();
            needCoupon = r.ReadStringCollection();
            needCouponCount = r.ReadUInt32();
            areaANDversion = r.ReadUInt32();

            // Each list is stored as a 32-bit count followed by that many records, and a count of
            // zero reads none; entries are appended to the existing lists, so Read expects a fresh
            // instance.
            uint count = r.ReadUInt32();
            while (count-- > 0)
            {
                StepIndexData d = new StepIndexData();
                d.Read(r);
                Steps.Add(d);
            }

            count = r.ReadUInt32();
            while (count-- > 0)
            {
                FlagIndexData d = new FlagIndexData();
                d.Read(r);
                Flags.Add(d);
            }

            // The two difficulty bounds after this value are read only when data remains;
            // otherwise they keep their current values.
            nazo0 = r.ReadInt32();

            // EOFならば難易度情報はない(2023/7/3)
            if (!r.IsEOF())
            {
                //難易度情報を読み込む(2023/7/3)
                levelLow = r.ReadUInt32();
                levelHigh = r.ReadUInt32();
            }
        }

        public override void Write(ShiftJisWriter w)
        {
            image.Write(w);
            w.Write(scenario);
            w.WriteCRLF(expression);
            w.Write(author);
            w.Write(needCoupon);
            w.Write(needCouponCount);
            w.Write(areaANDversion);
            // Counts are written from the list sizes, so they always match the records that follow
            // and what Read expects.
            w.Write(Steps.Count);
            foreach (StepIndexData d in Steps)
            {
                d.Write(w);
            }
            w.Write(Flags.Count);
            foreach (FlagIndexData d in Flags)
            {
                d.Write(w);
            }
            w.Write(nazo0);

            // 難易度情報を書き込む(2023/7/3)
            w.Write(levelLow);
            w.Write(levelHigh);
        }
    }
}
