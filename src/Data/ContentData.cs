using System;
using System.Collections.Generic;

namespace Compiler.Data{
	/// <summary>
	/// シナリオファイル中の１処理単位データ。
	/// Contentは１つのみ存在し、Choiceと呼ばれる枝を複数持つことができる分岐。
	/// </summary>
	public class ContentData:FileIO{
		byte contentKind=(byte)0x00;
//(01h)シナリオ開始コンテント
//(02h)戦闘コンテント
//(03h)終了コンテント
//(04h)ゲームオーバーコンテント
//(05h)エリア移動コンテント
//(06h)メッセージコンテント
//(07h)ＢＧＭ演奏コンテント
//(08h)背景変更コンテント
//(09h)効果音演奏コンテント
//(0ah)ウェイトコンテント
//(0bh)効果コンテント
//(0ch)メンバ選択コンテント
//(0dh)能力判定コンテント
//(0eh)ランダム分岐コンテント
//(0fh)フラグ分岐コンテント
//(10h)フラグ設定コンテント
//(11h)ステップ多岐分岐コンテント
//(12h)ステップ設定コンテント
//(13h)キャスト分岐コンテント
//(14h)アイテム分岐コンテント
//(15h)技能分岐コンテント
//(16h)情報分岐コンテント
//(17h)召喚獣分岐コンテント
//(18h)所持金分岐コンテント
//(19h)クーポン分岐コンテント
//(1ah)キャスト入手コンテント
//(1bh)アイテム入手コンテント
//(1ch)技能入手コンテント
//(1dh)情報入手コンテント
//(1eh)召喚獣入手コンテント
//(1fh)所持金入手コンテント
//(20h)クーポン入手コンテント
//(21h)キャスト喪失コンテント
//(22h)アイテム喪失コンテント
//(23h)技能喪失コンテント
//(24h)情報喪失コンテント
//(25h)召喚獣喪失コンテント
//(26h)所持金喪失コンテント
//(27h)クーポン喪失コンテント
//(28h)セリフコンテント
//(29h)ステップアップコンテント
//(2ah)ステップダウンコンテント
//(2bh)フラグ反転コンテント
//(2ch)ステップ分岐コンテント
//(2dh)時間経過コンテント
//(2eh)レベル分岐コンテント
//(2fh)状態分岐コンテント
//(30h)人数分岐コンテント
//(31h)全員表示コンテント
//(32h)全員隠蔽コンテント
//(33h)効果リセットコンテント
//(34h)スタートコールコンテント
//(35h)パッケージリンクコンテント
//(36h)パッケージコールコンテント
//(37h)エリア分岐コンテント
//(38h)バトル分岐コンテント
//(39h)終了印分岐コンテント
//(3ah)終了印付加コンテント
//(3bh)終了印削除コンテント
//(3ch)ゴシップ分岐コンテント
//(3dh)ゴシップ追加コンテント
//(3eh)ゴシップ削除コンテント
//(3fh)バトル判定コンテント
//(40h)シナリオ再開コンテント
//(41h)フラグ判定コンテント
//(42h)ステップ値代入コンテント
//(43h)フラグ値代入コンテント
//(44h)ステップ比較分岐コンテント
//(45h)フラグ比較分岐コンテント
//(46h)ランダム選択コンテント
//(47h)キー入力分岐コンテント
//(48h)ステップ判定コンテント

		string choice="";
		/// <summary>
		/// ResultData中の枝名(プレイ中の選択肢に相当する)。
		/// choice.Length==0ならContentが枝を持たない場合。
		/// </summary>
		public string Choice{
			get { return this.choice; }
			set { this.choice=value; }
		}
		
		/// <summary>
		/// データフォーマットバージョン。
		/// </summary>
		uint version=0;
		uint versionAndCount=0;
		uint count=0;
		/// <summary>
		/// いまどきのデータフォーマットバージョン。
		/// </summary>
		public uint Version{
			get {return this.version;}
			set {this.version=value;}
		}
		List<ContentData> childList=new List<ContentData>();
		/// <summary>
		/// 下位Content。
		/// </summary>
		public List<ContentData> Children{
			get { return this.childList; }
		}
		/// <summary>
		/// Version==5のときのみ読み書きされる作成バージョン番号。
		/// </summary>
		uint makeVersion=0;
		BaseContent contentData;
		public byte Kind{
			get {return this.contentKind;}
			set {this.contentKind=value;}
		}
		public BaseContent Data{
			get{ return this.contentData; }
			set{ this.contentData=value; }
		}
		public override void Read(ShiftJisReader r) {
			this.contentKind=r.ReadByte();
			this.choice=r.ReadString();
			// Packed as count + version × 10000; 50003 means version 5 with 3 children.
			this.versionAndCount=r.ReadUInt32();
			this.version=this.versionAndCount / Const.VersionOffset;
			this.count=this.versionAndCount % Const.VersionOffset;
			
			while(this.count!=0){
				ContentData buf=new ContentData();
				buf.Read(r);
				this.Children.Add(buf);
				--this.count;
			}
			// makeVersion is present only in version 5 data and sits after the children and before
			// the payload.
			if(this.Version==5)makeVersion=r.ReadUInt32();
			// The payload type depends on the kind, so the kind must be read first; unlisted kinds
			// use BaseContent.
			this.contentData=this.NewContentData();
			this.contentData.Read(r);
		}
		public override void Write(ShiftJisWriter w) {
			w.Write(this.contentKind);
			w.Write(this.choice);
			// The count must stay under 10000 or it overflows into the version part of the packed
			// value.
			w.Write((uint)(this.Children.Count)+(this.version * Const.VersionOffset));
			foreach(ContentData child in this.Children){
				child.Write(w);
			}
			// Must mirror Read exactly, including the version 5 field, or a round trip shifts
			// every later byte.
			if(this.Version==5)w.Write(this.makeVersion);
			this.contentData.Write(w);
		}
		private BaseContent NewContentData(){
			switch(contentKind){
				case ((byte)ContentType.AbilityCheck):
					return new AbilityCheckContent();
				case ((byte)ContentType.Serif):
					return new SerifContent();
				case ((byte)ContentType.Effect):
					return new EffectContent();
				case ((byte)ContentType.Message):
					return new MessageContent();
				case ((byte)ContentType.ViewChange):
					return new ViewChangeContent();
				case ((byte)ContentType.RandomSelect):
					return new RandomSelectContent();
				default:
					return new BaseContent((ContentType)contentKind);
			}
		}
	}
}
