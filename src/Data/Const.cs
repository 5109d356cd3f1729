/*
 * Shared limits, marker strings, pixel sizes and executable file names, held as static readonly
 * fields; the data classes use them for clamping and for bit packing.
 */
namespace Compiler.Data{
	public class Const{
		public static readonly string STR_CHILD="＿子供";
		public static readonly string STR_YOUNG="＿若者";
		public static readonly string STR_ADULT="＿大人";
		public static readonly string STR_OLD="＿老人";
		public static readonly string STR_MALE="＿♂";
		public static readonly string STR_FEMALE="＿♀";
		public static readonly string STR_EP="＠ＥＰ";//obsolete
		public static readonly string STR_LEVEL_MAX="＠レベル上限";//obsolete
		public static readonly string STR_LEVEL_BASE="＠レベル原点";//obsolete
		public static readonly string GENE_HEADER="＠Ｇ";//obsolete
		public static readonly int FORM_MIN_WIDTH=640;
		public static readonly int FORM_MIN_HEIGHT=480;
		/// <summary>
		/// Divisor used to pack a version above a count or width in one uint: 50003 splits into
		/// version 50003 / 10000 = 5 and count 50003 % 10000 = 3.
		/// </summary>
		public static readonly uint VersionOffset=10000;
		/// <summary>
		/// The Level setters in AbilityCheckContent and EffectContent clamp to this range, so 150
		/// becomes 99 and -120 becomes -99.
		/// </summary>
		public static readonly int ContentMaxLevel=99;
		public static readonly int ContentMinLevel=-99;
		/// <summary>
		/// EffectContent.SuccessRate clamps into -5 to 5 with these bounds.
		/// </summary>
		public static readonly int MaxSuccessRate=5;
		public static readonly int MinSuccessRate=-5;
		public static readonly uint MaxEffectRound=999;
		public static readonly uint MaxEffectValue=99;
		public static readonly uint CardScaleMax=200;
		public static readonly uint CardScaleMin=70;
		public static readonly int MaxModifyMount=10;
		public static readonly int MinModifyMount=-10;
		public static readonly byte CardFixMarkOffset=3;
		public static readonly uint CardLevelMax=999;
		public static readonly uint CardUseMax=999;
		/// <summary>
		/// ItemPriceMax and MaxMoneyValue are uint, so only an upper bound applies.
		/// </summary>
		public static readonly uint ItemPriceMax=30000;
		public static readonly uint MaxMoneyValue=999999;
		public static readonly int StateParalyseMax=40;
		public static readonly int StateParalyseStoned=21;
		public static readonly int StatePoisonMax=40;
		/// <summary>
		/// Both coupon suffix arrays hold six entries.
		/// </summary>
		public static readonly string[] CouponEnumerateStr={"＿１","＿２","＿３","＿４","＿５","＿６"};
		public static readonly string[] CouponEnumerateOld={"＾１","＾２","＾３","＾４","＾５","＾６"};
//画像ビット上限値。
		public static readonly int Bitmap_Width=74;
		public static readonly int Bitmap_Height=94;
		public static readonly int DispCard_Width=84;
		public static readonly int DispCard_Height=124;
		public static readonly int HAND_CARD_WIDTH=80;
		public static readonly int HAND_CARD_HEIGHT=110;
		public static readonly int TAB_HEADER_WIDTH=74;
		public static readonly int TAB_HEADER_HEIGHT=17;
		/// <summary>
		/// Matches the version value 5 that ContentData checks before reading or writing its extra
		/// uint.
		/// </summary>
		public static readonly uint DataVersion5=5;
		/// <summary>
		/// 本家
		/// </summary>
		public static readonly string Variant_CW="CardWirth.exe";
		public static readonly string Variant_Oedo="OedoWirth.exe";
		public static readonly string Variant_Modern="ModernWirth.exe";
		public static readonly string Variant_School="S_C_Wirth.exe";
		public static readonly string Variant_Dark="DarkWirth.exe";
		public static readonly string Variant_gs="CardWirth_gs.exe";
		public static readonly string Variant_CW_Vip="CW#Vip_N.exe";
		public static readonly string Variant_CW_MP="CWMP.exe";
		public static readonly string Variant_CW_AP="CardWirth_AP.exe";
		public static readonly string Variant_CWD_STD="CW´Standard.exe";
		public static readonly string Variant_CWD_HERO="CW´Heroic.exe";
		public static readonly string Variant_CWD_COMN="CW´Commoner.exe";
	}
}
