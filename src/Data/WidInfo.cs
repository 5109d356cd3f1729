/*
 * Header record of a WID file: an ID byte, an image, a card name, a uint packing file number and
 * version, and a description, read and written in that order.
 */
using System;
using System.Drawing;

namespace Compiler.Data{
	public class WidInfo:FileIO{
		byte widid;
		string name;
		/// <summary>
		/// Holds FileNumber + Version * VersionOffset; file 12 at version 3 is stored as 30012, and
		/// each setter rebuilds it from the other property.
		/// </summary>
		uint numberANDversion;
		string expression;
		ImageData image=new ImageData();
		/// <summary>
		/// WIDデータの型を表す。
		/// </summary>
		public WidIDtype WidID{
			// Read-only; only Read sets the underlying byte.
			get{return (WidIDtype)widid;}
		}
		/// <summary>
		/// WIDデータの画像を表す。
		/// </summary>
		public ImageData Image{
			get{return this.image;}
		}
		/// <summary>
		/// 名称。
		/// </summary>
		public string CardName{
			get{ return name; }
			set{ name=value; }
		}
		public uint Version{
			get{ return numberANDversion / Const.VersionOffset;}
			set{ numberANDversion=(FileNumber + value * Const.VersionOffset); }
		}
		public uint FileNumber{
			get{ return (numberANDversion % Const.VersionOffset);}
			set{ numberANDversion=value + (Version * Const.VersionOffset); }
		}
		/// <summary>
		/// 目次に表示されたり、エディタ上で表示されたりする説明文。
		/// 存在しないこともある。
		/// </summary>
		public string Expression{
			get{ return expression; }
			set{ expression=value; }
		}

		public WidInfo(){}
		public WidInfo(string fullpath):base(fullpath){}

		public override void Read(ShiftJisReader r){
			widid=r.ReadByte();
			this.image.Read(r);
			name=r.ReadString();
			numberANDversion=r.ReadUInt32();
			expression=r.ReadString();
		}
		public override void Write(ShiftJisWriter w){
			w.Write(widid);
			this.image.Write(w);
			w.Write(name);
			w.Write(numberANDversion);
			w.Write(expression);
		}
	}
}
