/*
 * Writes the Shift_JIS binary counterparts of ShiftJisReader's string forms, overriding
 * Write(string) so every string field gets a length prefix and a zero terminator.
 */
using System.IO;
using System.Text;
using System.Collections.Specialized;

namespace Compiler.Data{
	/// <summary>
	/// Shift_JIS・CWアルゴリズムのデータを出力。
	/// CardWirthモジュール主要クラスの多くのインスタンスメソッドは、
	/// データ出力できるようにこのクラスを引数に取る。
	/// <seealso cref="ShiftJisReader"/>
	/// </summary>
	public class ShiftJisWriter:BinaryWriter{
		static Encoding sjisEnc=Encoding.GetEncoding("shift-jis");
		public ShiftJisWriter(System.IO.Stream output):base(output,sjisEnc){}
		/// <summary>
		/// string型データの文字部分を、
		/// ShiftJisに変更して出力する。
		/// 出力時には、最後にアルゴリズム上必要なEOF文字１がつく。
		/// また,アルゴリズム上の文字列の先頭に３２ビットの文字列長を示す数値をつける。
		/// </summary>
		/// <param name="value">出力するstring。</param>
		public override void Write(string value){
			// Null writes length 1 and a lone zero byte, the same bytes as an empty string.
			if(value==null){
				Write(1);
				Write((byte)0x00);
			}else{
				byte[] data=sjisEnc.GetBytes(value.ToCharArray());
				Write(data.Length+1);
				Write(data);
				Write((byte)0x00);
			}
		}

		public void WriteCRLF(string value){
			if(value==null){
				// Null writes a zero length, which ReadStringCRLF reads back as an empty string.
				Write(0);
			}else{
				byte[] data=sjisEnc.GetBytes(value.ToCharArray());
				Write(data.Length);
				Write(data);
			}
		}
		public void Write(StringCollection value){
			if(value==null || value.Count==0){
				base.Write(0);
				return;
			}
			//書き込み
			int total=0;
			foreach(string line in value){
				// Each line adds its byte count plus 2 for CR and LF, so lines ab and c give a
				// total of 7.
				total+=sjisEnc.GetByteCount(line.ToCharArray())+2;
			}
			base.Write(total);//データサイズ
			foreach(string line in value){//データ
				byte[] data=sjisEnc.GetBytes(line.ToCharArray());
				base.Write(data);
				base.Write((byte)0x0D);//コメントの終端
				base.Write((byte)0x0A);
			}
		}
	}
}
