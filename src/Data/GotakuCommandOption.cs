/*
 * Prefix markers that GotakuFile looks for at the start of version 2 question lines.
 */
using System.Windows.Forms;

namespace Compiler.Data
{
    public class GotakuCommandOption
    {
        //コマンドにプレフィックスを付ける(2023/6/4)
        public const string HC = @"@HC";
        public const string EE = @"@EE";
        public const string EQ = @"@EQ";
    }
}
