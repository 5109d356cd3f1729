/*
 * One speech line: a coupon list written as CRLF-terminated lines, then the message in the
 * length-prefixed CRLF form; Read replaces the coupon collection instance.
 */
using System.Collections.Specialized;

namespace Compiler.Data{
	public class SerifData:FileIO{
		StringCollection coupon=new StringCollection();
		string message;
		public StringCollection Coupons{
			get { return coupon; }
		}
		public string Message{
			get {return message;}
			set {message=value;}
		}
		public override void Read(ShiftJisReader r) {
			this.coupon=r.ReadStringCollection();
			this.message=r.ReadStringCRLF();
		}
		public override void Write(ShiftJisWriter w) {
			w.Write(this.Coupons);
			w.WriteCRLF(this.Message);
		}
	}
}
