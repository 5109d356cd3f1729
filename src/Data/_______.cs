/*
 * Enumerations naming the byte and int codes stored in scenario data; ContentData.Kind is matched
 * against ContentType, and the content classes cast their raw fields to the others.
 */
namespace Compiler.Data{
	/// <summary>
	/// コンテントのタイプ。
	/// </summary>
	public enum ContentType:byte{
		/// <summary>
		/// Values run 0 to 72 without gaps; ContentData.NewContentData maps six of them to
		/// dedicated classes and the rest to BaseContent.
		/// </summary>
		Start=0,//0
		LinkStart=1,
		Battle=2,
		End=3,//3
		GameOver=4,
		ChangeArea=5,
		Message=6,//6
		PlayBgm=7,
		ViewChange=8,//8
		PlaySound=9,
		Wait=10,//10
		Effect=11,
		MemberSelect=12,//12
		AbilityCheck=13,
		BranchRandom=14,//14
		BranchFlag=15,
		SetFlag=16,//16
		BranchMultiStep=17,
		SetStep=18,//18
		BranchCast=19,
		BranchItem=20,//20
		BranchSkill=21,
		BranchInfo=22,//22
		BranchBeast=23,
		BranchMoney=24,//24
		BranchCoupon=25,
		GetCast=26,//26
		GetItem=27,
		GetSkill=28,//28
		GetInfo=29,
		GetBeast=30,//30
		GetMoney=31,
		GetCoupon=32,//32
		LostCast=33,
		LostItem=34,//34
		LostSkill=35,
		LostInfo=36,//36
		LostBeast=37,
		LostMoney=38,//38
		LostCoupon=39,
		Serif=40,//40
		SetStepUp=41,
		SetStepDown=42,//42
		ReverseFlag=43,
		BranchStep=44,//44
		ElapseTime=45,
		BranchLevel=46,//46
		BranchStatus=47,
		BranchPartyNumber=48,//48
		ShowParty=49,
		HideParty=50,//50
		EffectBreak=51,
		CallStart=52,//52
		LinkPackage=53,
		CallPackage=54,//54
		BranchArea=55,
		BranchBattle=56,//56
		BranchStamp=57,
		GetStamp=58,//58
		LostStamp=59,
		BranchGossip=60,//60
		GetGossip=61,
		LostGossip=62,//62
		BranchIsBattle=63,
		ReDisplay=64,//64
		CheckFlag=65,
		SubstituteStep=66,//66
		SubstituteFlag=67,
		BranchStepCmp=68,
		BranchFlagCmp=69,//69
		RandomSelect=70,
		BranchKeyCode=71,
		CheckStep=72
	};
	/// <summary>
	/// シナリオコンテントが表示している種別。
	/// </summary>
	public enum コンテント種別:byte{
		/// <summary>
		/// Declared out of numeric order, and each value is a ContentType code, so convert by
		/// number rather than by position.
		/// </summary>
		スタートリンク=1,
		ＢＧＭ=7,
		効果音=9,
		フラグ分岐=15,
		ステップ多岐分岐=17,
		ステップ増加=41,
		ステップ減少=42,
		フラグ反転=43,
		スタートコール=52,
		終了印分岐=57,
		終了印付加=58,
		終了印削除=59,
		ゴシップ分岐=60,
		ゴシップ追加=61,
		ゴシップ削除=62,
		フラグ判定=65,
		ステップ上下分岐=44,
		ステップ変更=18,
		クーポン取得=32,
		クーポン喪失=39,
		クーポン分岐=25,
		フラグ分岐１Ｂ=16,
		空白時間=10,
		パッケージコール=54,
		バトル=2,
		エリア移動=5,
		パッケージリンク=53,
		キャスト加入=26,
		キャスト離脱=33,
		キャスト分岐=19,
		情報入手=29,
		情報喪失=36,
		情報分岐=22,
		所持金増加=31,
		所持金減少=38,
		所持金分岐=24,
		ランダム分岐=14,
		人数判定=48,
		アイテム入手=27,
		アイテム喪失=34,
		アイテム分岐=20,
		技能入手=28,
		技能喪失=35,
		技能分岐=21,
		召喚獣入手=30,
		召喚獣喪失=37,
		召喚獣分岐=23,
		終了=3,
		メンバ選択=12,
		状態判定=47,
		レベル判定=46,
		スタート=0,
		効果中断=51,
		ターン経過=45,
		ゲームオーバー=4,
		パーティー表示=49,
		パーティー隠蔽=50,
		画面再構築=64,
		エリア分岐=55,
		バトル分岐=56,
		バトル判定=63,
		能力判定=13,
		背景変更=8,
		効果=11,
		セリフ=40,
		メッセージ=6
	}
	public enum WidIDtype:byte{
		エリア,
		バトル,
		キャスト,
		アイテム,
		情報,
		スキル,
		召喚獣,
		/// <summary>
		/// The first seven entries take 0 to 6 by default, while アクション jumps to 100.
		/// </summary>
		アクション=100
	}
	public enum 精神的要素:int{
		/// <summary>
		/// Opposed traits share a magnitude with opposite signs, e.g. 好戦性 1 and 平和性 -1.
		/// </summary>
		好戦性=1,
		社交性=2,
		勇猛性=3,
		慎重性=4,
		狡猾性=5,
		平和性=-1,
		内向性=-2,
		臆病性=-3,
		大胆性=-4,
		正直性=-5
	}
	public enum 精神的要素表示用:int{
		/// <summary>
		/// Numbered 0 to 9 in alternating pairs, so its values differ from 精神的要素's; a direct cast
		/// between the two changes the meaning, e.g. 平和性 is 1 here but -1 there.
		/// </summary>
		好戦性,
		平和性,
		社交性,
		内向性,
		勇猛性,
		臆病性,
		慎重性,
		大胆性,
		狡猾性,
		正直性
	}
	public enum 身体的要素:uint{
		/// <summary>
		/// Values 0 to 5, stored by AbilityCheckContent.BodyFactor in the inherited uint field.
		/// </summary>
		器用度,
		敏捷性,
		知力,
		筋力,
		生命力,
		精神力
	}
	/// <summary>
	/// ランダム選択コンテントの選択対象
	/// </summary>
	public enum ランダム選択対象:byte{//$".*"コメントはデータ表示値をチェックするためのもの。
		/// <summary>
		/// Starts at 1, so 0 has no named member.
		/// </summary>
		パーティ全体=1,//$"パーティ全体"
		敵全体=2,//$"敵全体"
		フィールド全体=3//$"フィールド全体"
	}
	/// <summary>
	/// 能力判定コンテントのレンジ
	/// </summary>
	public enum 判定対象:byte{//$".*"コメントはデータ表示値をチェックするためのもの。
		/// <summary>
		/// AbilityCheckContent packs these 0 to 2 values with value % 3, so any member above 2
		/// would collide with its sleeper bit.
		/// </summary>
		選択中=0,//$"選択中メンバ"
		誰か=1,//$"誰か一人"
		全員=2//$"パーティ全体"
	}
	public enum 効果属性:byte{
		物理属性,
		魔法属性,
		魔法的物理属性,
		物理的魔法属性,
		無属性
	}
	public enum 抵抗属性:byte{
		回避属性,
		抵抗属性,
		必中属性
	}
	public enum 視覚効果:byte{
		なし,
		反転,
		振動,
		地震
	}
	/// <summary>
	/// 技能使用時の効果目標
	/// </summary>
	public enum 効果目標:byte{//$".*"コメントはデータ表示値をチェックするためのもの。
		対象無し,//$"対象無し"
		使用者,//$"使用者"
		味方,//$"味方"
		敵方,//$"敵方"
		双方//$"双方"
	}
	/// <summary>
	/// 技能使用時の効果範囲
	/// </summary>
	public enum 効果範囲:byte{
	//$".*"コメントはデータ表示値をチェックするためのもの。
		単体,//$"単体"
		全体 //$"全体"
	}
	/// <summary>
	/// メンバを１名代表する対象(単数)
	/// </summary>
	public enum 対象メンバ単数{//$コメントはデータ表示値をチェックするためのもの。
		/// <summary>
		/// No byte base type is given, so the values are int; SerifContent casts them into its byte
		/// field.
		/// </summary>
		選択中メンバ=0,//$"選択中メンバ"
		ランダムメンバ=1,//$"対象メンバからランダム"
		選択中以外=2//$"選択中以外からランダム"
	}
	/// <summary>
	/// 召喚獣、アイテム、技能におけるレア度
	/// プレミア、レア、ノーマル
	/// </summary>
	public enum 希少度:byte{//$コメントはデータ表示値をチェックするためのもの。
		ノーマル=0,//$"ノーマル"
		レア=1,//$"レア"
		プレミア=2//$"プレミア"
	}
	public enum 選択対象状態:byte{//$コメントはデータ表示値をチェックするためのもの。
		行動可能=0,//$"行動可能"
		行動不可=1,//$"行動不可"
		生存=2,//$"生存"
		非生存=3,//$"非生存"
		健康=4,//$"健康"
		負傷=5,//$"負傷"
		重症=6,//$"重症"
		意識不明=7,//$"意識不明"
		中毒=8,//$"中毒"
		眠り=9,//$"眠り"
		呪縛=10,//$"呪縛"
		a=11,//$"石化"
		混乱=12,//$"混乱"
		激昂=13,//$"激昂"
		勇猛=14,//$"勇猛"
		恐慌=15//$"恐慌"
	}
}
