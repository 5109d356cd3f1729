/*
 * Holds one step definition, made of a label, a starting value and ten value strings, and
 * serializes it in that fixed order; Read and Write mirror each other, so a written record reads
 * back field for field.
 */
namespace Compiler.Data
{
    /// <summary>
    /// 5TD5TPファイルのステップを管理し、バイナリとして読み書きする機能を持つクラス
    /// </summary>
    public class StepIndexData : FileIO
    {
        private string name;

        private uint initial;

        /// <summary>
        /// Always ten entries: Read fills indices 0 to 9 and Write emits every element, so the
        /// record length in the stream depends on this size.
        /// </summary>
        private string[] values = new string[10];

        /// <summary>
        /// ステップのラベル文字列
        /// </summary>
        public string StepName
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// 開始値
        /// </summary>
        public uint InitialValue
        {
            get { return initial; }
            set { initial = value; }
        }

        /// <summary>
        /// ステップの各値
        /// </summary>
        public string[] ValueStrings
        {
            // Returns the array itself, so callers change entries in place but cannot change how
            // many there are.
            get { return values; }
        }

        public StepIndexData()
        {
        }

        public override void Read(ShiftJisReader r)
        {
            name = r.ReadString();
            initial = r.ReadUInt32();
            for (int i = 0; i <= 9; i++) values[i] = r.ReadString();
        }

        public override void Write(ShiftJisWriter w)
        {
            w.Write(name);
            w.Write(initial);
            foreach (string str in values)
                w.Write(str);
        }
    }
}
