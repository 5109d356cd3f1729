/*
 * Carries a message content: a speaker name stored in the inherited str field and the message
 * text, read and written in that order.
 */
using System;

namespace Compiler.Data{
	public class MessageContent:BaseContent{
		public static readonly string Random="??Random";
		public static readonly string Select="??Selected";
		public static readonly string Unselect="??Unselected";
		public static readonly string Card="??Card";
		string message;
		/// <summary>
		/// 対象キャスト名
		/// </summary>
		public string Speaker {
			get { return str; }
			set { str=value; }
		}
		/// <summary>
		/// 表示するメッセージ(<c>\r</c>区切り)
		/// </summary>
		public string Message {
			get {return message;}
			set {message=value;}
		}

		public MessageContent()
			:base(ContentType.Message){
		}
		public override void Read(ShiftJisReader r) {
			base.str = r.ReadString();
			// The message uses the CRLF form: a length followed by raw bytes with no trailing zero
			// byte, unlike the speaker string.
			this.message=r.ReadStringCRLF();
		}
		public override void Write(ShiftJisWriter w) {
			w.Write(base.str);
			w.WriteCRLF(this.message);
		}
	}
}
