/*
 * Describes one placed image cell: position, size, image file name, mask flag, a flag name and
 * initial visibility, read and written as a fixed field sequence in which Width and Version share
 * one uint.
 */
using System;

namespace Compiler.Data{
	public class CellData:FileIO{
		int left=0;
		int top=0;
		/// <summary>
		/// Holds Width + Version * VersionOffset; width 640 with version 5 is stored as 50640. Each
		/// setter rebuilds the value from the other property, so Width stays recoverable only while
		/// it is under 10000.
		/// </summary>
		uint widthANDversion=0;
		uint height=0;
		string file=null;
		byte mask=0;
		string flag=null;
		byte visible=0;
		public int Left{
			get { return left; }
			set { left=value; }
		}
		public int Top {
			get { return top; }
			set { top=value; }
		}
		public int Width{
			get { return (int)(widthANDversion % Const.VersionOffset); }
			set{ widthANDversion=((uint)value)+(this.Version * Const.VersionOffset); }
		}
		public uint Version{
			get { return (widthANDversion / Const.VersionOffset); }
			set{ widthANDversion=((uint)this.Width)+(value * Const.VersionOffset); }
		}
		public int Height {
			get { return (int)height; }
			set { height=((uint)value); }
		}
		/// <summary>
		/// 画像ファイル名
		/// </summary>
		public string FileName {
			get { return this.file; }
			set { this.file=value; }
		}
		/// <summary>
		/// 表示限定の有り無し。
		/// </summary>
		public bool MaskOn {
			// Any nonzero byte read from a file counts as true, and the setter stores only 0 or 1.
			get { return (mask!=0); }
			set { mask=(byte)(value ?  1 : 0); }
		}
		/// <summary>
		/// カードの表示に関わるフラグ変数名。
		/// </summary>
		public string FlagName {
			get { return this.flag; }
			set { this.flag=value; }
		}
		/// <summary>
		/// 初期状態で見えるかどうか。
		/// </summary>
		public bool Visible {
			get { return (visible!=0); }
			set { visible=(byte)(value ?  1 : 0);}
		}
		public override void Read(ShiftJisReader r){
			left=r.ReadInt32();
			top=r.ReadInt32();
			widthANDversion=r.ReadUInt32();
			height=r.ReadUInt32();
			file=r.ReadString();
			mask=r.ReadByte();
			flag=r.ReadString();
			visible=r.ReadByte();
		}

		public override void Write(ShiftJisWriter w){
			w.Write(left);
			w.Write(top);
			w.Write(widthANDversion);
			w.Write(height);
			w.Write(file);
			w.Write(mask);
			w.Write(flag);
			w.Write(visible);
		}
	}
}
