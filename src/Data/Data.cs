/*
 * Reads and writes scenario parts (effects, enemy cards and event contents) as binary. Each part
 * is a FileIO subclass whose Read takes fields from a ShiftJisReader in a fixed order and whose
 * Write emits the same fields in the same order. Which fields follow depends on a tag held in the
 * object. EffectData branches on a tab byte it reads from the stream, while BaseContent branches
 * on a kind given to its constructor, so the caller must build the right content type before
 * reading. Property setters clamp into Const ranges, but Read stores file values unclamped, and
 * lists go out as a count followed by each element.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Compiler.Data
{
	/// <summary>
	/// 5tq2カードファイルのエフェクト内容を表します。
	/// </summary>
	public class EffectData : FileIO
	{
		/// <summary>
		/// Read first from the stream and selects which fields follow. Tab 8 (召喚 in 効果タブ) carries a
		/// summoned card; any other tab carries an in-tab effect number plus fields particular to
		/// that tab.
		/// </summary>
		private byte tabNumber;
		/// <summary>
		/// Read and written back unchanged; no property exposes it.
		/// </summary>
		private byte nazo1_8;
		private uint version;
		private byte attribute;
		private byte effectNumber;
		private byte valueKind;
		private uint round;
		/// <summary>
		/// Shared storage for Value, MagicValue and, on tab 8, the marker saying whether a card
		/// follows; which meaning applies depends on the tab.
		/// </summary>
		private int val;

		private WidCard beast;

		public 効果タブ EffectTab
		{
			get{ return (効果タブ)tabNumber; }
			set{ tabNumber = (byte)value; }
		}
		public uint Version
		{
			get{ return version; }
			set{ version = value; }
		}
		public 属性 Attribute
		{
			get{ return (属性)attribute; }
			set{ attribute = (byte)value; }
		}

		public byte EffectNumberInTab{ get{ return effectNumber; } set{ effectNumber = value; } }

		public 値の種類 ValueKind
		{
			get{ return (値の種類)valueKind; }
			set{ valueKind = (byte)value; }
		}
		public uint Round
		{
			get{ return round; }
			// Values above Const.MaxEffectRound are stored as that maximum rather than rejected.
			set{ if(value > Const.MaxEffectRound)	round = Const.MaxEffectRound; else round = value; }
		}
		public uint Value
		{
			// Casts the signed field, so a negative amount set through MagicValue reads back here
			// as a large unsigned number.
			get{ return (uint)val; }
			// Clamps into 1..Const.MaxEffectValue: zero is stored as 1, and anything above the
			// maximum is stored as the maximum.
			set{ if(value > Const.MaxEffectValue) val = (int)Const.MaxEffectValue; else if(value == 0) val = 1; else val = (int)value; }
		}
		public int MagicValue
		{
			get{ return val; }
			set
			{
				// Signed view of the same field as Value, clamped into
				// Const.MinModifyMount..Const.MaxModifyMount.
				if(value > Const.MaxModifyMount) val = Const.MaxModifyMount;
				else if(value < Const.MinModifyMount) val = Const.MinModifyMount;
				else val = value;
			}
		}
		public WidCard Beast
		{
			get{ return beast; }
			// Keeps val in step with the card (1 when a card is set, 0 when cleared), because Read
			// and Write use val on tab 8 to decide whether a card follows.
			set{ beast = value;  if(beast != null) val = 1; else val = 0; }
		}

		/// <summary>
		/// Reads the shared header (tab, unnamed byte, version, attribute), then the tail for that
		/// tab; fields outside a tab's layout keep whatever values they already had.
		/// </summary>
		public override void Read(ShiftJisReader r)
		{
			tabNumber = r.ReadByte();
			nazo1_8 = r.ReadByte();
			version = r.ReadUInt32();

			attribute = r.ReadByte();

			// Tab 8 layout: an Int32 marker, then a WidCard of type 召喚獣 only when the marker is
			// nonzero; a zero marker ends the record and leaves beast as it was.
			if(tabNumber == 8)
			{
				val = r.ReadInt32();
				if(val == 0)
					return;

				beast = new WidCard(WidIDtype.召喚獣);
				beast.Read(r);
			}
			else
			{
				// Every tab other than 8 carries the in-tab effect number before its own fields,
				// including tab values the switch does not list.
				effectNumber = r.ReadByte();

				switch(tabNumber)
				{
				// Tabs 0 and 1 add a value-kind byte and an Int32 amount.
				case 0: case 1:
					valueKind = r.ReadByte();
					val = r.ReadInt32();
					break;
				// Tabs 2, 6 and 7 carry nothing after the effect number.
				case 2:
					break;
				// Tabs 3 and 4 add only a UInt32 round count.
				case 3: case 4:
					round = r.ReadUInt32();
					break;
				// Tab 5 stores the amount before the round count; Write keeps this order.
				case 5:
					val = r.ReadInt32();
					round = r.ReadUInt32();
					break;
				case 6:
					break;
				case 7:
					break;
				}
			}
		}
		/// <summary>
		/// Mirrors Read field for field; a layout change must be made in both methods or files will
		/// not read back the same.
		/// </summary>
		public override void Write(ShiftJisWriter w)
		{
			w.Write(tabNumber);
			w.Write(nazo1_8);
			w.Write(version);

			w.Write(attribute);

			if(tabNumber == 8)
			{
				// A nonzero marker means the card is written next, so Beast must be set whenever
				// val is nonzero on tab 8.
				w.Write(val);
				if(val == 0)
					return;
				beast.Write(w);
			}
			else
			{
				w.Write(effectNumber);

				switch(tabNumber)
				{
				case 0: case 1:
					w.Write(valueKind);
					w.Write(val);
					break;
				case 2:
					break;
				case 3: case 4:
					w.Write(round);
					break;
				case 5:
					w.Write(val);
					w.Write(round);
					break;
				case 6:
					break;
				case 7:
					break;
				}
			}
		}

		/// <summary>
		/// エフェクト「カード」で指定できるカードタブを表します。
		/// </summary>
		public enum カード : byte
		{
			攻撃, 渾身の一撃, 会心の一撃, フェイント, 防御, 見切り, 混乱, 特殊技能,
		}

		/// <summary>
		/// エフェクトにおける値の計算方法を表します。
		/// </summary>
		public enum 値の種類 : byte
		{
			/// <summary>
			/// Stored as a byte and only read or written for tabs 0 and 1.
			/// </summary>
			レベル比, 直接, 最大値処理,
		}

		/// <summary>
		/// エフェクトにおけるタブを表します。
		/// </summary>
		public enum 効果タブ : byte
		{
			/// <summary>
			/// Underlying values 0–8 follow declaration order and are the tab bytes Read branches
			/// on, so reordering the members would change how files are read.
			/// </summary>
			生命力,肉体,技能,精神,魔法,能力,消滅,カード,召喚,
		}
		/// <summary>
		/// エフェクト「召喚」で指定できるカードタブを表します。
		/// </summary>
		public enum 召喚 : byte
		{
			召喚獣召喚,
		}
		/// <summary>
		/// エフェクトにおける属性を表します。
		/// </summary>
		public enum 属性 : byte
		{
			全, 肉体, 精神, 神聖, 魔力, 炎, 冷気,
		}
		/// <summary>
		/// エフェクト「技能」で指定できるカードタブを表します。
		/// </summary>
		public enum 技能 : byte
		{
			精神力回復, 精神力喪失,
		}
		/// <summary>
		/// エフェクト「消滅」で指定できるカードタブを表します。
		/// </summary>
		public enum 消滅 : byte
		{
			対象, 手札, 召喚獣,
		}
		/// <summary>
		/// エフェクト「生命力」で指定できるカードタブを表します。
		/// </summary>
		public enum 生命力 : byte
		{
			回復, ダメージ, 吸収,
		}
		/// <summary>
		/// エフェクト「精神」で指定できるカードタブを表します。
		/// </summary>
		public enum 精神 : byte
		{
			睡眠状態, 混乱状態, 激昂状態, 勇敢状態, 恐慌状態, 正常状態,
		}
		/// <summary>
		/// エフェクト「肉体」で指定できるカードタブを表します。
		/// </summary>
		public enum 肉体 : byte
		{
			麻痺, 麻痺解除, 中毒, 中毒解除,
		}
		/// <summary>
		/// エフェクト「能力」で指定できるカードタブを表します。
		/// </summary>
		public enum 能力 : byte
		{
			行動力変化,回避力変化,防御力変化,抵抗力変化,
		}
		/// <summary>
		/// エフェクト「魔法」で指定できるカードタブを表します。
		/// </summary>
		public enum 魔法 : byte
		{
			呪縛, 呪縛解除, 沈黙, 沈黙解除, 暴露, 暴露解除, 無効化, 無効化解除,
		}
	}


	/// <summary>
	/// 5tq2データ敵を表します。
	/// </summary>
	public class EnemyData : FileIO
	{
		private uint castNumber;
		private List<EventData> eventList = new List<EventData>();
		private string flag;
		/// <summary>
		/// Percent scale; the Scale property clamps it to Const.CardScaleMin..Const.CardScaleMax,
		/// but Read stores the file value as is.
		/// </summary>
		private uint scale;
		private int left;
		private int top;
		/// <summary>
		/// Raw byte behind RunAway: any nonzero value reads as true, while the setter stores only 1
		/// or 0.
		/// </summary>
		private byte escape;

		/// <summary>
		/// キャストNo.を取得・設定します。
		/// </summary>
		public uint CastNumber{ get{ return castNumber; } set{ castNumber =value; } }
		/// <summary>
		/// イベントデータのリストを取得します。
		/// </summary>
		public List<EventData> Events{ get{ return eventList; } }
		/// <summary>
		/// 当該カードが使用する旗名を取得・設定します。
		/// </summary>
		public string FlagName{ get{ return flag; } set{ flag = value; } }
		/// <summary>
		/// カードの表示倍率を、パーセンテージ値で取得・設定します。
		/// </summary>
		public uint Scale{ get{ return scale; } set{ if(value<Const.CardScaleMin) scale=Const.CardScaleMin; else if(value>Const.CardScaleMax) scale=Const.CardScaleMax; else scale=value; } }
		/// <summary>
		/// そのカードのレイアウト上の左座標を取得・設定します。
		/// </summary>
		public int Left{ get{ return left; } set{ left = value; } }
		/// <summary>
		/// そのカードのレイアウト上の上座標を取得・設定します。
		/// </summary>
		public int Top{ get{ return top; } set{ top = value; } }
		/// <summary>
		/// そのカードがエスケープ処理を受け付けるかどうかを取得・設定します。
		/// </summary>
		public bool RunAway{ get{ return escape != 0; } set{ escape = (byte)(value ? 1 : 0); } }

		public override string ToString()
		{
			var sb = new StringBuilder();

			sb.AppendLine(".Enemy");
			foreach(var ed in Events)
				sb.Append(ed.ToString());
			sb.AppendLine("@Enemy");

			return sb.ToString();
		}

		/// <summary>
		/// Layout: cast number, event count and events, flag name, scale, left, top, escape byte.
		/// Events are appended, so reading into an instance that already holds events keeps them.
		/// </summary>
		public override void Read(ShiftJisReader r)
		{
			castNumber = r.ReadUInt32();
			// Counts down from the stored UInt32, so a count of 0 reads no events.
			for(uint count=r.ReadUInt32(); count!=0; count--)
			{
				var ed = new EventData();
				ed.Read(r);
				Events.Add(ed);
			}
			flag = r.ReadString();
			scale = r.ReadUInt32();
			left = r.ReadInt32();
			top = r.ReadInt32();
			escape = r.ReadByte();
		}
		/// <summary>
		/// Writes in Read's order, taking the event count from the list at write time.
		/// </summary>
		public override void Write(ShiftJisWriter w)
		{
			w.Write(castNumber);
			w.Write(Events.Count);
			foreach(var ed in Events)
				ed.Write(w);
			w.Write(flag);
			w.Write(scale);
			w.Write(left);
			w.Write(top);
			w.Write(escape);
		}
	}



	/// <summary>
	/// 5tq2データコンテンツを表します。
	/// </summary>
	public class BaseContent : FileIO
	{
		/// <summary>
		/// 当該インスタンスのコンテンツの種類を保持します。
		/// </summary>
		protected byte mykind;

		/// <summary>
		/// General-purpose slots whose meaning depends on the content kind; Read fills only the
		/// slots its kind's layout uses, and the rest keep prior values.
		/// </summary>
		protected string str;
		protected string str2;
		protected uint ui;
		protected int i;
		protected byte b;
		protected byte b2;

		public string StringData{ get{ return str; } set{ str = value; } }
		public string StringData2{ get{ return str2; } set{ str2 = value; } }
		public uint UInt{ get{ return ui; } set{ ui = value; } }
		/// <summary>
		/// No setter, so Byte1 and Byte2 receive values only through Read.
		/// </summary>
		public byte Byte1{ get{ return b; } }
		public int Int2{ get{ return i; } set{ i = value; } }
		public byte Byte2{ get{ return b2; } }
		public ContentType ContentKind
		{
			get{ return (ContentType)mykind; }
			set{ mykind = (byte)value; }
		}

		/// <summary>
		/// Read and Write take their layout from this kind and do not read or write a kind byte
		/// themselves, so the kind has to be right before either is called.
		/// </summary>
		public BaseContent(ContentType kind)
		{
			ContentKind = kind;
		}

		/// <summary>
		/// Dispatches on ContentKind to that kind's field layout; each group of cases here must
		/// match the same group in Write.
		/// </summary>
		public override void Read(ShiftJisReader r)
		{
			switch(ContentKind)
			{
			case ContentType.LinkStart:
			case ContentType.PlayBgm: case ContentType.PlaySound:
			case ContentType.BranchFlag: case ContentType.BranchMultiStep:
			case ContentType.SetStepUp: case ContentType.SetStepDown:
			case ContentType.ReverseFlag: case ContentType.CallStart:
			case ContentType.BranchStamp: case ContentType.GetStamp: case ContentType.LostStamp:
			case ContentType.BranchGossip: case ContentType.GetGossip: case ContentType.LostGossip:
			case ContentType.CheckFlag:
				str = r.ReadString();
				break;
			// Step kinds pair the name string with a UInt32.
			case ContentType.SetStep: case ContentType.BranchStep:
				str = r.ReadString();
				ui = r.ReadUInt32();
				break;
			// Coupon kinds and CheckStep share a string, Int32, byte layout.
			case ContentType.BranchCoupon: case ContentType.GetCoupon: case ContentType.LostCoupon:
			case ContentType.CheckStep:
				str = r.ReadString();
				i = r.ReadInt32();
				b = r.ReadByte();
				break;
			case ContentType.SetFlag:
				str = r.ReadString();
				b = r.ReadByte();
				break;
			case ContentType.SubstituteStep: case ContentType.SubstituteFlag:
			case ContentType.BranchStepCmp: case ContentType.BranchFlagCmp:
				str = r.ReadString();
				str2 = r.ReadString();
				break;
			case ContentType.Battle: case ContentType.ChangeArea: case ContentType.Wait:
			case ContentType.BranchRandom: case ContentType.BranchCast:
			case ContentType.BranchInfo: case ContentType.BranchMoney:
			case ContentType.GetCast:
			case ContentType.GetInfo:
			case ContentType.GetMoney:
			case ContentType.LostCast:
			case ContentType.LostInfo:
			case ContentType.LostMoney:
			case ContentType.BranchPartyNumber:
			case ContentType.LinkPackage:
			case ContentType.CallPackage:
				ui = r.ReadUInt32();
				break;
			// Item, skill and beast kinds use a UInt32, an Int32 and a byte, in that order.
			case ContentType.BranchItem: case ContentType.BranchSkill: case ContentType.BranchBeast:
			case ContentType.GetItem: case ContentType.GetSkill: case ContentType.GetBeast:
			case ContentType.LostItem: case ContentType.LostSkill: case ContentType.LostBeast:
				ui = r.ReadUInt32();
				i = r.ReadInt32();
				b = r.ReadByte();
				break;
			case ContentType.End:
				b = r.ReadByte();
				break;
			case ContentType.MemberSelect: case ContentType.BranchStatus:
				b = r.ReadByte(); b2 = r.ReadByte();
				break;
			case ContentType.BranchLevel:
				b = r.ReadByte(); ui = r.ReadUInt32();
				break;
			// The two bytes come before the string here, unlike the string-first kinds above.
			case ContentType.BranchKeyCode:
				b = r.ReadByte(); b2 = r.ReadByte(); str = r.ReadString();
				break;

			// These kinds carry no data.
			case ContentType.Start:
			case ContentType.GameOver: case ContentType.ElapseTime:
			case ContentType.ShowParty: case ContentType.HideParty:
			case ContentType.EffectBreak: case ContentType.BranchArea: case ContentType.BranchBattle:
			case ContentType.BranchIsBattle: case ContentType.ReDisplay:
				break;

			// These kinds read nothing in this method; ViewChangeContent supplies its own Read for
			// its kind.
			case ContentType.Message:
				break;
			case ContentType.ViewChange:
				break;
			case ContentType.Effect:
				break;
			case ContentType.AbilityCheck:
				break;
			case ContentType.Serif:
				break;
			case ContentType.RandomSelect:
				break;
			}
		}
		/// <summary>
		/// Mirrors Read per kind, so content written here reads back into the same slots.
		/// </summary>
		public override void Write(ShiftJisWriter w)
		{
			switch(ContentKind)
			{
			case ContentType.LinkStart:
			case ContentType.PlayBgm: case ContentType.PlaySound:
			case ContentType.BranchFlag: case ContentType.BranchMultiStep:
			case ContentType.SetStepUp: case ContentType.SetStepDown:
			case ContentType.ReverseFlag: case ContentType.CallStart:
			case ContentType.BranchStamp: case ContentType.GetStamp: case ContentType.LostStamp:
			case ContentType.BranchGossip: case ContentType.GetGossip: case ContentType.LostGossip:
			case ContentType.CheckFlag:
				w.Write(str);
				break;
			case ContentType.SetStep: case ContentType.BranchStep:
				w.Write(str);
				w.Write(ui);
				break;
			case ContentType.BranchCoupon: case ContentType.GetCoupon: case ContentType.LostCoupon:
			case ContentType.CheckStep:
				w.Write(str);
				w.Write(i);
				w.Write(b);
				break;
			case ContentType.SetFlag:
				w.Write(str);
				w.Write(b);
				break;
			case ContentType.SubstituteStep: case ContentType.SubstituteFlag:
			case ContentType.BranchStepCmp: case ContentType.BranchFlagCmp:
				w.Write(str);
				w.Write(str2);
				break;
			case ContentType.Battle: case ContentType.ChangeArea: case ContentType.Wait:
			case ContentType.BranchRandom: case ContentType.BranchCast:
			case ContentType.BranchInfo: case ContentType.BranchMoney:
			case ContentType.GetCast:
			case ContentType.GetInfo:
			case ContentType.GetMoney:
			case ContentType.LostCast:
			case ContentType.LostInfo:
			case ContentType.LostMoney:
			case ContentType.BranchPartyNumber:
			case ContentType.LinkPackage:
			case ContentType.CallPackage:
				w.Write(ui);
				break;
			case ContentType.BranchItem: case ContentType.BranchSkill: case ContentType.BranchBeast:
			case ContentType.GetItem: case ContentType.GetSkill: case ContentType.GetBeast:
			case ContentType.LostItem: case ContentType.LostSkill: case ContentType.LostBeast:
				w.Write(ui);
				w.Write(i);
				w.Write(b);
				break;
			case ContentType.End:
				w.Write(b);
				break;
			case ContentType.MemberSelect: case ContentType.BranchStatus:
				w.Write(b); w.Write(b2);
				break;
			case ContentType.BranchLevel:
				w.Write(b); w.Write(ui);
				break;
			case ContentType.BranchKeyCode:
				w.Write(b); w.Write(b2); w.Write(str);
				break;

			case ContentType.Start:
			case ContentType.GameOver: case ContentType.ElapseTime:
			case ContentType.ShowParty:
			case ContentType.HideParty:
			case ContentType.EffectBreak:
			case ContentType.BranchArea: case ContentType.BranchBattle:
			case ContentType.BranchIsBattle: case ContentType.ReDisplay:
				break;

			case ContentType.Message:
				break;
			case ContentType.ViewChange:
				break;
			case ContentType.Effect:
				break;
			case ContentType.AbilityCheck:
				break;
			case ContentType.Serif:
				break;
			case ContentType.RandomSelect:
				break;
			}
		}
	}

	/// <summary>
	/// 画面切り替えコンテンツを表します
	/// </summary>
	public class ViewChangeContent : BaseContent
	{
		public List<CellData> Cells{ get{ return cellList; } }
		private List<CellData> cellList = new List<CellData>();

		public ViewChangeContent()
			: base(ContentType.ViewChange)
		{
		}

		/// <summary>
		/// Replaces the base layout entirely: a UInt32 count followed by that many cells, appended
		/// to Cells.
		/// </summary>
		public override void Read(ShiftJisReader r)
		{
			for(uint count = r.ReadUInt32(); count != 0; count--)
			{
				var cd = new CellData();
				cd.Read(r);
				Cells.Add(cd);
			}
		}
		/// <summary>
		/// Writes Cells.Count and then each cell, matching Read.
		/// </summary>
		public override void Write(ShiftJisWriter w)
		{
			w.Write(Cells.Count);
			foreach(var cd in Cells)
				cd.Write(w);
		}
	}
}
