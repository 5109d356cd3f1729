/*
 * Reads the scenario binary format as a BinaryReader with Shift_JIS decoding, adding
 * length-prefixed strings, CRLF line collections, fixed-size and XOR-masked character fields, and
 * seek-based skipping. ShiftJisWriter produces the forms that ReadString, ReadStringCRLF and
 * ReadStringCollection expect.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Specialized;

namespace Compiler.Data{
	/// <summary>
	/// Shift_JIS・CWアルゴリズムのデータを取り込む。
	/// CardWirthモジュール主要クラスの多くのインスタンスメソッドは、
	/// データ取り込みできるようにこのクラスを引数に取る。
	/// <seealso cref="ShiftJisWriter"/>
	/// </summary>
	public class ShiftJisReader:BinaryReader{
		static Encoding sjisEnc=Encoding.GetEncoding("shift-jis");
		static char[] CR={'\r'};
		static char[] LF={'\n'};
		public ShiftJisReader(System.IO.Stream output):base(output,sjisEnc){}
		/// <summary>
		/// ストリームのシークＩＮＴ値を取得し、そのサイズ分レポジション。
		/// </summary>
		public void SkipToNext(){
			// A size of 0 leaves the position unchanged; any other size seeks, so the stream must
			// support seeking.
			int size=this.ReadInt32();
			if(size!=0)
				this.SkipBytes(size);
		}
		/// <summary>
		/// ストリームの現在地から指定したバイト数位置をシフトさせます。
		/// </summary>
		/// <param name="size"></param>
		public void SkipBytes(long size){
			this.BaseStream.Seek(size,System.IO.SeekOrigin.Current);
		}
		/// <summary>
		/// ストリームの終点に到達しているか。
		/// </summary>
		public bool IsEOF(){
			return (this.PeekChar()<0);
		}
		/// <summary>
		/// "定数＋string文字列脳部"となっているCW独自の文字列を読み取る。
		/// 最後のEOF(0x00)も読み飛ばす。
		/// </summary>
		public override string ReadString(){
			// The size counts the trailing zero byte, so a field of 4 followed by "abc" and 0x00
			// reads 3 bytes as text and discards the fourth; a null written by ShiftJisWriter
			// comes back as an empty string.
			int size=this.ReadInt32();
			byte[] stbuf=this.ReadBytes(size-1);
			if(stbuf.Length<size-1)
				throw new System.IO.EndOfStreamException();
			this.ReadByte();
			return sjisEnc.GetString(stbuf);
		}
		public string ReadStringCRLF(){
			int size=this.ReadInt32();
			byte[] stbuf=this.ReadBytes(size);
			if(stbuf.Length<size)
				throw new System.IO.EndOfStreamException();
			return sjisEnc.GetString(stbuf);
		}
		/// <summary>
		/// 指定したバイト数の領域を文字列として取り出す。
		/// BinaryReader.ReadStringと違うのは、
		/// 定数＋文字列という要素が入っていないというだけ。
		/// </summary>
		public string ReadCharString(int size){
			byte[] stbuf=this.ReadBytes(size);
			if(stbuf.Length<size)
				throw new System.IO.EndOfStreamException();
			return sjisEnc.GetString(stbuf);
		}
		/// <summary>
		/// 指定したバイト数の領域を文字列として取り出す。
		/// </summary>
		public string ReadXorCharString(int size){
			byte[] buf=this.ReadBytes(size);
			if(buf.Length<size)
				throw new System.IO.EndOfStreamException();
			int pos=buf.Length-1;
			// Trailing 0x20 padding bytes are excluded before unmasking.
			while(pos>=0 && buf[pos]==0x20){
				--pos;
			}
//XOR&$FF80
			int index=0;
			while(index<=pos){
				buf[index]^=(byte)0x80;
				byte c=buf[index];
				++index;
				// After unmasking, bytes up to 0x7F and from 0xA1 to 0xDF are Shift_JIS
				// single-byte characters; any other byte must be a valid lead byte, whose trail
				// byte is then unmasked and range-checked too, and an invalid byte raises
				// EndOfStreamException.
				if(!(c>0x7F && (c<0xA1 ||  0xDF<c)))continue;//半角文字、XORしない
				if(!((0x81<=c && c<=0x9F) || (0xE0<=c && c<=0xFC)))//！不正文字！
					throw new System.IO.EndOfStreamException();
				
				buf[index]^=(byte)0x80;
				byte c2=buf[index];
				++index;
				if(!((0x40<=c2 && c2<=0x7E) || (0x80<=c2 && c2<=0xFC)))//！不正文字！
					throw new System.IO.EndOfStreamException();
			}
			byte[] buf2=new byte[index];
			Array.Copy(buf,buf2,index);
			return sjisEnc.GetString(buf2);
		}
		//文字列集合脳部を読み取る。
		public StringCollection ReadStringCollection(){
			int size=this.ReadInt32();
			if(size==0){
				return new StringCollection();
			}
			byte[] stbuf=this.ReadBytes(size);
			if(stbuf.Length<size)
				throw new System.IO.EndOfStreamException();
			string buf=sjisEnc.GetString(stbuf);
			string[] lines=buf.Split(LF);
			StringCollection col=new StringCollection();
			// Every line is followed by LF, so the final split element is the empty remainder and
			// is skipped; "a\r\nb\r\n" yields a and b.
			int length=lines.Length-1;
			for(int i=0;i<length;i++){
				col.Add(lines[i].TrimEnd(CR));
			}
			return col;
		}
	}
}
