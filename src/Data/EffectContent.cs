/*
 * Holds an effect content: level, effect and resist attributes, target, success modifier, sound
 * file, visual effect and a list of EffectData entries, serialized in that order with the list
 * prefixed by its count.
 */
using System;
using System.Collections.Generic;

namespace Compiler.Data{
	public class EffectContent:BaseContent{
		/// <summary>
		/// Defaults to 物理属性, value 0, until Read or the setter replaces it.
		/// </summary>
		byte attribute=(byte)効果属性.物理属性;//byte
		byte resist;
		/// <summary>
		/// 使用レベル
		/// </summary>
		public int Level{
			get { return this.i; }
			set{
				if(value<Const.ContentMinLevel)this.i=Const.ContentMinLevel;
				else if(value>Const.ContentMaxLevel)this.i=Const.ContentMaxLevel;
				else this.i=value;
			}
		}
		/// <summary>
		/// 効果属性
		/// </summary>
		public 効果属性 EffectAttribute{
			get {return (効果属性) attribute;}
			set {attribute=(byte)value;}
		}
		/// <summary>
		/// 抵抗属性
		/// </summary>
		public 抵抗属性 ResistAttribute{
			get {return (抵抗属性)resist;}
			set {resist=(byte)value;}
		}
		/// <summary>
		/// 判定対象
		/// </summary>
		public 判定対象 Target{
			get {return (判定対象)b2;}
			set {b2=(byte)value;}
		}
		/// <summary>
		/// Read assigns through SuccessRate, so a stored value such as 8 loads as 5; Level is
		/// clamped the same way.
		/// </summary>
		int success=0;
		/// <summary>
		/// 成功への修正値
		/// </summary>
		public int SuccessRate{
			get { return this.success; }
			set {
				if(value<Const.MinSuccessRate)success=Const.MinSuccessRate;
				else if(value>Const.MaxSuccessRate)success=Const.MaxSuccessRate;
				else success=value;
			}
		}
		/// <summary>
		/// サウンドファイルの名称。
		/// </summary>
		public string SoundFile{
			get {return str;}
			set {str=value;}
		}
		/// <summary>
		/// 視覚効果
		/// </summary>
		public 視覚効果 VisualEffect{
			get {return (視覚効果)b;}
			set {b=(byte)value;}
		}
		List<EffectData> effectList=new List<EffectData>();
		/// <summary>
		/// それぞれ器用度,敏捷度などのステータス上昇下降データ。
		/// </summary>
		public List<EffectData> Effects{
			get {return this.effectList;}
		}

		public EffectContent()
			:base(ContentType.Effect){
		}
		public override void Read(ShiftJisReader r) {
			this.Level=r.ReadInt32();
			this.EffectAttribute=(効果属性) r.ReadByte();
			this.ResistAttribute=(抵抗属性) r.ReadByte();
			this.Target=(判定対象) r.ReadByte();
			this.SuccessRate=r.ReadInt32();
			this.SoundFile=r.ReadString();
			this.VisualEffect=(視覚効果) r.ReadByte();
			// Entries are appended without clearing Effects first, so calling Read twice on one
			// instance accumulates both lists.
			for(uint serif=r.ReadUInt32();serif!=0;serif--){
				EffectData data=new EffectData();
				data.Read(r);
				this.Effects.Add(data);
			}
		}
		public override void Write(ShiftJisWriter w) {
			w.Write(this.Level);
			// Write uses the raw backing fields, which hold the same values the properties expose.
			w.Write(this.attribute);
			w.Write(this.resist);
			w.Write(this.b2);
			w.Write(this.SuccessRate);
			w.Write(this.SoundFile);
			w.Write(this.b);
			// Count is written as a 4-byte int, matching the uint that Read takes as its loop
			// counter.
			w.Write(this.Effects.Count);
			foreach(EffectData ed in this.Effects){
				ed.Write(w);
			}
		}
	}
}
