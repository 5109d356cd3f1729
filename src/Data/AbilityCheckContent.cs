/*
 * Holds an ability-check content's settings and serializes them in a fixed order: level as int,
 * one byte packing target and sleeper flag, the body factor as uint and the mind factor as int.
 */
namespace Compiler.Data{
	public class AbilityCheckContent:BaseContent{
		/// <summary>
		/// Packs Target (0 to 2) plus 3 when SleeperFailer is false; e.g. Target 1 with
		/// SleeperFailer false stores 4, which reads back as 4 % 3 = 1 and 4 / 3 = 1, so
		/// SleeperFailer is false.
		/// </summary>
		byte rangeANDsleep;
		int mind;
		/// <summary>
		/// レベル。
		/// </summary>
		public int Level{
			get { return this.i; }
			set{
				if(value<Const.ContentMinLevel)this.i=Const.ContentMinLevel;
				else if(value>Const.ContentMaxLevel)this.i=Const.ContentMaxLevel;
				else this.i=value;
			}
		}
		public bool SleeperFailer{
			get{ return ((int)(this.rangeANDsleep/3)==0); }
			set{ this.rangeANDsleep=(byte)(((byte)this.Target)+(value? 0 : 3)); }
		}
		/// <summary>
		/// 判定対象範囲。
		/// </summary>
		public 判定対象 Target{
			get{ return (判定対象)(byte)(this.rangeANDsleep % 3); }
			set{ this.rangeANDsleep=(byte)((byte)value+(this.SleeperFailer? 0 : 3)); }
		}
		/// <summary>
		/// 身体的要素。
		/// </summary>
		public 身体的要素 BodyFactor{
			get{ return (身体的要素)ui; }
			set{ ui=(uint)value; }
		}
		/// <summary>
		/// 精神的要素。
		/// </summary>
		public 精神的要素 MindFactor{
			get{ return (精神的要素)mind; }
			set{ mind=(int)value; }
		}
		public AbilityCheckContent()
			:base(ContentType.AbilityCheck){
		}
		public override void Read(ShiftJisReader r) {
			this.Level=r.ReadInt32();
			this.rangeANDsleep=r.ReadByte();// This.Target;
			this.ui=r.ReadUInt32();//身体的要素;
			this.mind=r.ReadInt32();//精神的要素;
		}
		public override void Write(ShiftJisWriter w) {
			w.Write(this.Level);
			w.Write(this.rangeANDsleep);
			w.Write(this.ui);
			w.Write(this.mind);
		}
	}
}
