/*
 * Holds a speech content: a one-byte speaker selector followed by a count-prefixed list of
 * SerifData entries.
 */
using System;
using System.Collections.Generic;

namespace Compiler.Data{
	public class SerifContent:BaseContent{
		List<SerifData> serifList=new List<SerifData>();
		/// <summary>
		/// 対象
		/// </summary>
		public 対象メンバ単数 Speaker {
			get { return (対象メンバ単数)b; }
			set { b=(byte)value; }
		}
		/// <summary>
		/// コメントデータ
		/// </summary>
		public List<SerifData> SerifDatas {
			get { return serifList; }
		}

		public SerifContent()
			:base(ContentType.Serif){
		}
		public override void Read(ShiftJisReader r) {
			this.b=r.ReadByte();//対象;
			// Counts down from the stored uint, reading one SerifData per step; a count of 0 reads
			// nothing, and entries are appended to any already present.
			for(uint anotherI=r.ReadUInt32();anotherI!=0;anotherI--){
					SerifData buf=new SerifData();
					buf.Read(r);
					this.SerifDatas.Add(buf);
			}
		}
		public override void Write(ShiftJisWriter w) {
			w.Write(this.b);
			w.Write(this.SerifDatas.Count);
			foreach(SerifData sd in this.SerifDatas){
				sd.Write(w);
			}
		}
	}
}
