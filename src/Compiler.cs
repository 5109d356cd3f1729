/*
 * Windows Forms tool that turns a quiz file (.5tq, .5tx or .qt1 to .qt8) into a scenario folder of
 * generated files. A file arrives through a single command-line argument, the Open menu or a drop
 * onto the form. Each of these stores the path in filename and calls OpenProcess, which picks the
 * read type from the extension and calls MakeFile. MakeFile creates the output folder with bmp and
 * jptx subfolders, loads the questions into quiz, then writes bitmaps, answer banners, packages,
 * areas and the summary in that order. Packages 1, 3 and 4 are read from embedded resources,
 * emptied at their first start node and refilled with branch trees keyed on three decimal digits,
 * which is why fewer than 1000 questions are allowed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Reflection;

using Compiler.Data;

namespace Compiler
{
	/// <summary>
	/// Holds all state for one conversion: filename and folderPath for the current input, quiz for
	/// its parsed questions, and seed for answer shuffling. Each new open overwrites filename,
	/// folderPath and quiz, while seed keeps advancing.
	/// </summary>
	public class Compiler : Form
	{
		#region 定数定義
		/// <summary>
		/// Stamped onto every ContentData and CellData that the generator builds.
		/// </summary>
		private const uint VERSION = 4;		// バージョン
		/// <summary>
		/// Used as the Kind of every node whose Data is a ViewChangeContent.
		/// </summary>
		private const byte VIEWCHANGE = 8;	// 表示切り替え用
		#region 作成のための定数
		/// <summary>
		/// The branch trees use three digit levels of 0-9, so they address numbers 000 to 999;
		/// MakeFile rejects counts of 1000 or more, and MakeRandom uses this as the size of its
		/// number space.
		/// </summary>
		private const int MAX_QUIZ_NUM = 1000;  // 最大のクイズ数
		#endregion
		#endregion

		private MenuStrip menuStrip1;
		private ToolStripMenuItem toolStripMenuItem1;
		private ToolStripMenuItem toolOpen;

        private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Written by Compiler_Load, toolOpen_Click and Compiler_DragDrop just before they call
		/// OpenProcess, which reads it.
		/// </summary>
		private string filename = string.Empty;
		/// <summary>
		/// Set by OpenProcess and read by MakeFile, so it must be assigned before MakeFile runs.
		/// </summary>
		private string folderPath = string.Empty;
		/// <summary>
		/// Replaced by ReadQuiz on each run; MakeFile, MakeRandom and MakeQuiz read QuizDatas from
		/// it only after ReadQuiz succeeded.
		/// </summary>
		private GotakuFile quiz = null;  // クイズファイル
		/// <summary>
		/// Starts at the tick count when the form is constructed and is advanced by every
		/// GetRandomIndexes call, never reset, so later questions and later files draw from new
		/// seeds.
		/// </summary>
		private int seed = System.Environment.TickCount;	// シード

		private Assembly curasm = null;	// 自分自身のアセンブリ
		/// <summary>
		/// Created in Compiler_Load; both resource helpers read through it, so no resource can be
		/// read before the form has loaded.
		/// </summary>
		private ResourceManager rm = null;	// リソースマネージャー

		public Compiler()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.menuStrip1 = new MenuStrip();
			this.toolStripMenuItem1 = new ToolStripMenuItem();
			this.toolOpen = new ToolStripMenuItem();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// menuStrip1
			// 
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
				this.toolStripMenuItem1});
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(394, 24);
			this.menuStrip1.TabIndex = 1;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.DropDownItems.AddRange(new ToolStripItem[] {
				this.toolOpen});
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(69, 20);
			this.toolStripMenuItem1.Text = "ファイル(&F)";
			// 
			// toolOpen
			// 
			this.toolOpen.Name = "toolOpen";
			this.toolOpen.Size = new Size(111, 22);
			this.toolOpen.Text = "開く(&O)";
			this.toolOpen.Click += new EventHandler(this.toolOpen_Click);
			// 
			// Compiler
			// 
			this.AllowDrop = true;
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(394, 172);
			this.Controls.Add(this.menuStrip1);
			this.FormBorderStyle = FormBorderStyle.FixedSingle;
			this.MainMenuStrip = this.menuStrip1;
			this.MaximizeBox = false;
			this.MaximumSize = new Size(400, 200);
			this.MinimumSize = new Size(400, 200);
			this.Name = "Compiler";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "5tq2cw";
			this.Load += new EventHandler(this.Compiler_Load);
			this.DragDrop += new DragEventHandler(this.Compiler_DragDrop);
			this.DragEnter += new DragEventHandler(this.Compiler_DragEnter);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		// ロード時
		private void Compiler_Load(object sender, EventArgs e)
		{
			// リソースの取得
			curasm = Assembly.GetExecutingAssembly();
			// The base name must match the embedded resources of this assembly, or every later
			// GetObject call will fail or return null.
			rm = new ResourceManager("Compiler.Properties.Resources", curasm);

			// args[0] is the program path, so a length of 2 means exactly one file argument; any
			// other count is silently ignored.
			string[] args = Environment.GetCommandLineArgs();	// 起動時の引数
			if (args.Length == 2)
			{
                // 2つあったら
				if (File.Exists(args[1]))
				{
                    // ファイルが存在する場合だけ
					filename = args[1];
					// 起動処理
					OpenProcess();
				}
			}
		}

        // ファイルリソースのバイト配列取得
        private byte[] GetFileResource(string resourceName)
        {
            // ResourceManager.GetObject returns null for an unknown name and the cast lets null
            // through; a resource of another type throws InvalidCastException, which the callers'
            // catch blocks turn into a message.
            return (byte[])rm.GetObject(resourceName);
        }
        // ファイルリソースのBitmap取得
        private Bitmap GetFileResourceAsBitmap(string resourceName)
        {
            // A missing bitmap comes back null and fails at Save, inside the try block of CopyBMP.
            return (Bitmap)rm.GetObject(resourceName);
        }

		// ファイルよ～開いてくれ～
		private void toolOpen_Click(object sender, EventArgs e)
		{
			// The using block disposes the dialog whether or not a file was picked.
			using (OpenFileDialog ofd = new OpenFileDialog())
			{
                // 初期設定
				ofd.CheckFileExists = true;
				// Relative to the current working directory, not to the executable.
				ofd.InitialDirectory = @".\";
				// The *.qt* pattern can list extensions beyond .qt1 to .qt8; OpenProcess rejects
				// those later.
				ofd.Filter = "5tq問題ファイル(*.5tq)|*.5tq|" +
                    "5txファイル(*.5tx)|*.5tx|" +
            	    "qt1～qt8ジャンルファイル(*.qt*)|*.qt*";
				ofd.FilterIndex = 0;

                // ダイアローグを出す
				DialogResult res = ofd.ShowDialog();
				// Only an OK result with a file that still exists replaces filename and starts the
				// conversion.
				if (res == DialogResult.OK && System.IO.File.Exists(ofd.FileName))
				{
                    // ファイルが存在する場合だけ
                    filename = ofd.FileName;
                    // 起動処理
					OpenProcess();
				}
			}
		}

		// 起動時処理
		private void OpenProcess()
		{
			// 拡張子
			string ext = System.IO.Path.GetExtension(filename);
			// Output goes beside the input file, so this must be set before MakeFile builds its
			// folder paths.
			folderPath = System.IO.Path.GetDirectoryName(filename);	// 絶対パス

			// Lowercased so that names such as .5TQ or .QT3 match the checks below.
			ext = ext.ToLower();
			// Receives the digit of a .qtN extension: ".qt5" has length 4 and ext[3] parses to 5,
			// within 1 to 8; ".qt0", ".qt9", ".qtx" and ".qt10" all fall through to the rejection
			// message.
			int num = 0;
			if (ext.Equals(".5tq"))
			{
				// 5tq形式のファイル
				bool isSucceed = this.MakeFile(filename, GotakuFile.ReadFileType.GOTAKU_5TQ);
                // MakeFile has already shown its own error, so leave without the success message.
                if (!isSucceed)
                {
                    return;
                }
			}
			else if (ext.Equals(".5tx"))
			{
				// 5tx形式のファイル
				bool isSucceed = this.MakeFile(this.filename, GotakuFile.ReadFileType.GOTAKU_5TX);
                if (!isSucceed)
                {
                    return;
                }
			}
			else if (ext.StartsWith(".qt") && ext.Length == 4 && int.TryParse(ext[3].ToString(), out num) && (num >= 1) && num <= 8)
			{
                // qt形式のファイル
				bool isSucceed = this.MakeFile(this.filename, GotakuFile.ReadFileType.GOTAKU_QTN);
                if (!isSucceed)
                {
                    return;
                }
			}
			else
			{
				// Any other extension gets this message and produces no output.
				MessageBox.Show("対象のファイルではありません。");
				// 処理してはいけないので抜ける
				return;
			}

			// Reached only when MakeFile returned true for one of the three accepted types.
			MessageBox.Show("シナリオ作成しました。");
		}

		// クイズファイルから5タウンのシナリオを作成する
		private bool MakeFile(string filename, GotakuFile.ReadFileType type)
		{
			// The scenario is named after the input file, e.g. quiz\music.5tq writes into
			// quiz\music with bmp and jptx subfolders.
			string scenaName = Path.GetFileNameWithoutExtension(filename);
			// 出力パス
			string scenaFolder = Path.Combine(folderPath, scenaName);

			// フォルダがなかったら作る
			if (!Directory.Exists(scenaFolder))
			{
				// An existing folder is reused, and files written later overwrite any with the
				// same names.
				Directory.CreateDirectory(scenaFolder);
			}

            // ビットマップのフォルダ
			string scenaBmpFolder = Path.Combine(scenaFolder, "bmp");
			if (!Directory.Exists(scenaBmpFolder))
			{
				Directory.CreateDirectory(scenaBmpFolder);
			}
			// jptxのフォルダ
			string scenaJpexFolder = Path.Combine(scenaFolder, "jptx");
			// The jptx folder must exist before MakeAnswerJptx, MakeQuiz and MakeArea write into
			// it.
			if (!Directory.Exists(scenaJpexFolder))
			{
				Directory.CreateDirectory(scenaJpexFolder);
			}

			// クイズ読み込み
			switch (type)
			{
				// All three read types go through the same ReadQuiz call; only another enum value
				// reaches default.
				case GotakuFile.ReadFileType.GOTAKU_5TQ:
				case GotakuFile.ReadFileType.GOTAKU_5TX:
				case GotakuFile.ReadFileType.GOTAKU_QTN:
                    // 問題ファイルを読み込む
					if (!this.ReadQuiz(filename, type))
					{
						// ReadQuiz has already shown a message and requested application exit.
						return false;
					}
					break;
				default:
                    // それ以外はナシ
					MessageBox.Show("ありえないクイズ形式です。");
					return false;
			}

			// Checked after reading: zero questions would make MakeRandom divide by zero in
			// MAX_QUIZ_NUM / size, and 1000 or more would not fit three digits.
			int quizCount = quiz.QuizDatas.Count;
			if (quizCount == 0)
			{
				MessageBox.Show("クイズがみつかりません。");
				return false;
			}
			else if (quizCount >= MAX_QUIZ_NUM)
			{
				MessageBox.Show("クイズは" + MAX_QUIZ_NUM + "題未満のものにしてください。");
				return false;
			}

			// The writers run in order, and any exception, including ones a helper rethrows after
			// its own message, stops the rest and leaves the files written so far in the folder.
			try
			{
                // かきだす
				CopyBMP(scenaBmpFolder);
				MakeAnswerJptx(scenaJpexFolder);
				MakePackage(scenaFolder);
				MakeArea(scenaName, scenaFolder);
				MakeWsm(scenaName, scenaFolder);
			}
			catch (Exception ex)
			{
				// Helpers that failed have shown their own message already, so the user sees two
				// in a row.
				MessageBox.Show("ファイルの読み込みに失敗しました。" + ex.Message);
				return false;
			}
			return true;
		}

		// クイズファイルの読み込み
		private bool ReadQuiz(string filename, GotakuFile.ReadFileType type)
		{
			try
			{
				// A fresh GotakuFile per run, so questions from an earlier file are never mixed
				// in.
				quiz = new GotakuFile(type);
				quiz.Read(filename);
			}
			catch (Exception ex)
			{
				MessageBox.Show("クイズ読み込みに失敗しました。" + ex.Message);
				// アプをしゅうりょうする
				Application.Exit();
				return false;
			}
			return true;
		}

		// ビットマップの書き出し
		private void CopyBMP(string scenaBmpFolder)
		{
            try
            {
                // bmpを書き出す
                for (int i = 1; i <= 5; i++)
                {
                    // Resources "_1" to "_5" are saved as 1.bmp to 5.bmp.
                    Bitmap bitmap = this.GetFileResourceAsBitmap(String.Concat("_", i));
                    // 書き出す
                    bitmap.Save(Path.Combine(scenaBmpFolder, i + ".bmp"), ImageFormat.Bmp);
                    bitmap.Dispose();
                }

                // 4つの書き出し
                {
                    // These four bitmaps are saved under their resource names.
                    Bitmap bitmap = this.GetFileResourceAsBitmap("IMAGE_ACTION6");
                    // 書き出す
                    bitmap.Save(Path.Combine(scenaBmpFolder, "IMAGE_ACTION6.bmp"), ImageFormat.Bmp);
                    bitmap.Dispose();
                }
                {
                    Bitmap bitmap = this.GetFileResourceAsBitmap("IMAGE_COMMAND1");
                    // 書き出す
                    bitmap.Save(Path.Combine(scenaBmpFolder, "IMAGE_COMMAND1.bmp"), ImageFormat.Bmp);
                    bitmap.Dispose();
                }
                {
                    Bitmap bitmap = this.GetFileResourceAsBitmap("IMAGE_COMMAND6");
                    // 書き出す
                    bitmap.Save(Path.Combine(scenaBmpFolder, "IMAGE_COMMAND6.bmp"), ImageFormat.Bmp);
                    bitmap.Dispose();
                }
                {
                    Bitmap bitmap = this.GetFileResourceAsBitmap("IMAGE_COMMAND9");
                    // 書き出す
                    bitmap.Save(Path.Combine(scenaBmpFolder, "IMAGE_COMMAND9.bmp"), ImageFormat.Bmp);
                    bitmap.Dispose();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("リソースが読み込めません。:" + ex.Message);
                Application.Exit();
                // Rethrown so that MakeFile's catch stops the remaining steps and returns false.
                throw;
            }
		}

        // 正解不正解のjptxを書き出す
		private void MakeAnswerJptx(string scenaJpexFolder)
		{
			// 正解jptx
			MakeJptx(scenaJpexFolder + "\\corr.jptx", 80, 30, 10, "FFFFFF", "正解！");
			// miss1 to miss5 each state a correct number n from 1 to 5; MakeQuiz picks miss(corr +
			// 1), so every correct position 0 to 4 has a banner. The 80x30 size matches the cells
			// MakeQuiz places at (10, 72).
			for (int i = 1; i <= 5; i++)
			{
				// 5つの番号のmissjptx
				MakeJptx(scenaJpexFolder + "\\miss" + i + ".jptx", 80, 30, 10, "FFFFFF", "間違い！\r\n正解は " + i);
			}
		}

		// ワイドパッケージの製作
		private void MakePackage(string scenaFolder)
		{
            // Package5 and Package6 are copied unchanged from resources to .wid files; the
            // generated Package1, Package3 and Package4 follow through MakeRandom and MakeQuiz.
            WidPackage package = new WidPackage();
            try
            {
                // 5タウンの内容を読み込む
                package.Read(this.GetFileResource("Package5"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Package5");
                Application.Exit();
                throw;
            }
            // 書き出す
            package.Write(scenaFolder + "\\Package5.wid");

            package = new WidPackage();
            try
            {
                // 6つ国の内容を読み込む
                package.Read(this.GetFileResource("Package6"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Package6");
                Application.Exit();
                throw;
            }
            // 書き出す
            package.Write(scenaFolder + "\\Package6.wid");

			//乱数のところ
			MakeRandom(scenaFolder);
			//実際のクイズの表示
			MakeQuiz(scenaFolder);
		}

		// 乱数の製作
		private void MakeRandom(string scenaFolder)
		{
			// クイズの問題数
			int size = this.quiz.QuizDatas.Count;
			// Only the first start node of the first event is rebuilt; the rest of the resource
			// package is written back as read.
			WidPackage packRan = new WidPackage();
            try
            {
                // 読み込む
                packRan.Read(this.GetFileResource("Package1"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Package1");
                Application.Exit();
                throw;
            }

            // ランダム
			EventData eventRan = packRan.Events[0];
			// Its children are cleared so that only the generated tree remains, and its Choice is
			// reused below as the link target for numbers that are out of range.
			ContentData rootRan = eventRan.Starts[0];
			rootRan.Children.Clear();
			// Three chained SubstituteStep nodes each store "??Random" into one digit variable
			// (100の位, 10の位, 1の位) before the branch tree reads them.
			ContentData level0 = new ContentData();
			level0.Kind = 66;
			level0.Version = VERSION;

			level0.Data = new BaseContent(ContentType.SubstituteStep);
			level0.Data.StringData = "??Random";		// 変数
			level0.Data.StringData2 = "100の位";		// 格納先

			ContentData level1 = new ContentData();
			level1.Kind = 66;
			level1.Version = VERSION;
			level1.Data = new BaseContent(ContentType.SubstituteStep);
			level1.Data.StringData = "??Random";		// 変数
			level1.Data.StringData2 = "10の位";		// 格納先

			ContentData level2 = new ContentData();
			level2.Kind = 66;
			level2.Version = VERSION;
			level2.Data = new BaseContent(ContentType.SubstituteStep);
			level2.Data.StringData = "??Random";		// 変数
			level2.Data.StringData2 = "1の位";		// 格納先

            
            // 100の位
            ContentData hyakunoNoKurai = new ContentData();
            // Three nested BranchMultiStep levels on the hundreds, tens and ones variables, with
            // children whose Choice is "0" to "9", give 1000 leaves, one per number 000 to 999.
            hyakunoNoKurai.Kind = 17;
            hyakunoNoKurai.Version = VERSION;
            hyakunoNoKurai.Data = new BaseContent(ContentType.BranchMultiStep);
            hyakunoNoKurai.Data.StringData = "100の位";
            for (int i = 0; i < 10; i++)
            {
                // 10の位
                ContentData jusuNoKurai = new ContentData();
                jusuNoKurai.Kind = 17;
                jusuNoKurai.Choice = i.ToString();
                jusuNoKurai.Version = VERSION;
                jusuNoKurai.Data = new BaseContent(ContentType.BranchMultiStep);
                jusuNoKurai.Data.StringData = "10の位";
                for (int j = 0; j < 10; j++)
                {
                    // 1の位
                    ContentData ipponNokurai = new ContentData();
                    ipponNokurai.Kind = 17;
                    ipponNokurai.Choice = j.ToString();
                    ipponNokurai.Version = VERSION;
                    ipponNokurai.Data = new BaseContent(ContentType.BranchMultiStep);
                    ipponNokurai.Data.StringData = "1の位";
                    for (int k = 0; k < 10; k++)
                    {
                        // ジャンプかセットか
                        int num = i * 100 + j * 10 + k;

                        // Only the first size * (1000 / size) numbers map to a question, so every
                        // question gets the same number of slots. With 300 questions that is 300 *
                        // 3 = 900, and numbers 900 to 999 become links back to the start named by
                        // rootRan.Choice. With 1 question the limit is 1000, so no link leaves are
                        // made.
                        if (size * (MAX_QUIZ_NUM / size) <= num)
                        {
                            // たりない場合⇒リンク
                            ContentData branchjp = new ContentData();
                            branchjp.Version = VERSION;
                            branchjp.Kind = 1;
                            branchjp.Choice = k.ToString();
                            branchjp.Data = new BaseContent(ContentType.LinkStart);
                            branchjp.Data.StringData = rootRan.Choice;
                            ipponNokurai.Children.Add(branchjp);
                            // リンクはおしまい
                            continue;
                        }
                        // Picks the question: with 300 questions, number 745 becomes 745 % 300 =
                        // 145.
                        num %= size;

                        // 問題数以内⇒代入
                        // 100
                        ContentData content3 = new ContentData();
                        content3.Version = VERSION;
                        content3.Kind = 18;
                        content3.Choice = k.ToString();
                        content3.Data = new BaseContent(ContentType.SetStep);
                        // The digits of the mapped number are written back into the same three
                        // variables, 145 giving 1, 4 and 5. Only the head content3 carries the
                        // branch Choice k; the other two hang below it as a chain.
                        content3.Data.UInt = (uint)(num / 100);
                        content3.Data.StringData = "100の位";
                        ContentData content = content3;
                        // 10
                        ContentData content2 = new ContentData();
                        content2.Version = VERSION;
                        content2.Kind = 18;
                        content2.Data = new BaseContent(ContentType.SetStep);
                        // The cast is applied before dividing by 10: 145 % 100 = 45, then 45 / 10
                        // = 4.
                        content2.Data.UInt = (uint)(num % 100) / 10;
                        content2.Data.StringData = "10の位";
                        content.Children.Add(content2);
                        content = content2;
                        // 1
                        content2 = new ContentData();
                        content2.Version = VERSION;
                        content2.Kind = 18;
                        content2.Data = new BaseContent(ContentType.SetStep);
                        content2.Data.UInt = (uint)(num % 10);
                        content2.Data.StringData = "1の位";
                        content.Children.Add(content2);
                        content = content2;
                        // 格納する場所から格納
                        ipponNokurai.Children.Add(content3);
                    }
                    jusuNoKurai.Children.Add(ipponNokurai);
                }
                hyakunoNoKurai.Children.Add(jusuNoKurai);
            }

            // Assembled so the three substitutions run first and the branch tree hangs under the
            // last one, all below the start node.
            level2.Children.Add(hyakunoNoKurai);
            level1.Children.Add(level2);
            level0.Children.Add(level1);
            rootRan.Children.Add(level0);

            // Writes the rebuilt package as Package1.wid in the scenario folder.
            packRan.Write(scenaFolder + "\\Package1.wid");
		}

		// クイズ問題のパッケージファイル
		private void MakeQuiz(string scenaFolder)
		{
			// 3桁の数字のフォーマット
			string fstr = "D3";
            // Package3 and Package4 are read from resources and both of their first start nodes
            // are rebuilt below.
            WidPackage packPla = new WidPackage();
            try
            {
                // 問題本文と解説のあるパッケージ
                packPla.Read(this.GetFileResource("Package3"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Package3");
                Application.Exit();
                throw;
            }
            WidPackage packChoice = new WidPackage();
            try
            {
                // 選択肢選択と不正解のあるパッケージ
                packChoice.Read(this.GetFileResource("Package4"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Package4");
                Application.Exit();
                throw;
            }

            // 表示パッケージ
			EventData eventQuizPla = packPla.Events[0];
			ContentData rootQuizPla = eventQuizPla.Starts[0];
			rootQuizPla.Children.Clear();

            // 回答パッケージ
			EventData eventQuizChoice = packChoice.Events[0];
			ContentData rootQuizChoice = eventQuizChoice.Starts[0];
			// Both start nodes are emptied before the new trees are attached.
			rootQuizChoice.Children.Clear();


			// リスト番号100
			ContentData choLevel0 = new ContentData();
			// choLevel* and plaLevel* are built side by side: the cho tree collects the question
			// display views and ends under rootQuizPla (Package3), while the pla tree collects the
			// answer checks and ends under rootQuizChoice (Package4).
			choLevel0.Kind = 17;
			choLevel0.Version = VERSION;
			choLevel0.Data = new BaseContent(ContentType.BranchMultiStep);
			choLevel0.Data.StringData = "100の位";

			// リスト番号100
			ContentData plaLevel0 = new ContentData();
			plaLevel0.Kind = 17;
			plaLevel0.Version = VERSION;
			plaLevel0.Data = new BaseContent(ContentType.BranchMultiStep);
            plaLevel0.Data.StringData = "100の位";
			// Same digit nesting as MakeRandom, so the digit values it stores select a leaf here,
			// where num is the question index itself.
			for (int i = 0; i < 10; i++)
			{
				// リスト番号10
                ContentData choLevel1 = new ContentData();
				choLevel1.Kind = 17;
				choLevel1.Version = VERSION;
				choLevel1.Choice = i.ToString();
				choLevel1.Data = new BaseContent(ContentType.BranchMultiStep);
				choLevel1.Data.StringData = "10の位";

                // リスト番号10
                ContentData plaLevel1 = new ContentData();
				plaLevel1.Kind = 17;
				plaLevel1.Version = VERSION;
				plaLevel1.Choice = i.ToString();
				plaLevel1.Data = new BaseContent(ContentType.BranchMultiStep);
                plaLevel1.Data.StringData = "10の位";
				for (int j = 0; j < 10; j++)
				{
					// リスト番号1
					ContentData choLevel2 = new ContentData();
					choLevel2.Kind = 17;
					choLevel2.Version = VERSION;
					choLevel2.Choice = j.ToString();
					choLevel2.Data = new BaseContent(ContentType.BranchMultiStep);
					choLevel2.Data.StringData = "1の位";

                    // リスト番号1
                    ContentData plaLevel2 = new ContentData();
					plaLevel2.Kind = 17;
					plaLevel2.Version = VERSION;
					plaLevel2.Choice = j.ToString();
					plaLevel2.Data = new BaseContent(ContentType.BranchMultiStep);
                    plaLevel2.Data.StringData = "1の位";

					for (int k = 0; k < 10; k++)
					{
						// 数字を算出
						int num = i * 100 + j * 10 + k;

						// Leaves exist only for num below the question count. Every digit branch
						// node is still created, so with 300 questions hundreds 3 to 9 get empty
						// subtrees; MakeRandom never stores a number at or above the count, so
						// those subtrees hold no leaves to reach.
						if (this.quiz.QuizDatas.Count > num)
						{
							// 問題数のうち
							// 問題をしゅつりょく
							// かいとうイベント
                            GotakuQuestion question = this.quiz.QuizDatas[num];

							/// 表示用
							// ビューチェンジ
							ContentData contentSP = new ContentData();
							contentSP.Version = VERSION;
							// Display view: a 632x420 Black.bmp background, then the question text
							// cell at x 90.
							contentSP.Kind = VIEWCHANGE;
							contentSP.Choice = k.ToString();
							contentSP.Data = new ViewChangeContent();
							ViewChangeContent vcSP = (ViewChangeContent)contentSP.Data;

							CellData cell = new CellData();
							cell.Version = VERSION;
							cell.FileName = "Black.bmp";
							cell.Left = 0;
							cell.Top = 0;
							cell.Width = 632;
							cell.Height = 420;
							cell.MaskOn = true;
							cell.FlagName = null;
							cell.Visible = true;
							vcSP.Cells.Add(cell);
							// 数字を3桁に変換する
							string qname = "jptx\\sp" + num.ToString(fstr) + ".jptx";
							cell = new CellData();
							cell.Version = VERSION;
							// D3 pads to three digits, e.g. num 7 gives jptx\sp007.jptx, a path
							// relative to the scenario folder where MakeJptx writes it below.
							cell.FileName = qname;
							cell.Left = 90;
							cell.Top = 0;
							cell.Width = 542;
							cell.Height = 420;
							cell.MaskOn = true;
							cell.FlagName = null;
							cell.Visible = true;
							vcSP.Cells.Add(cell);

							// 選択肢とシャッフルしておく
							List<int> answerIndexes = this.GetRandomIndexes();

							// 選択肢の正解は
							int corr = answerIndexes.IndexOf(0);
							// Viewの中身作る
							StringBuilder buf = new StringBuilder();
							// ジャンル名
							buf.AppendLine(this.quiz.GetGenreName(num) + " 問題 " + (this.quiz.GetGenreIndex(num) + 1).ToString(fstr));
							
                            // 問題文
							string que = question.Question;
							// 切った時に何行になるか
							// 1024リテラル÷42文字/行＝24行でドロップするので
							// 安全マージンとって25
							// 5タウン描画サイズ542÷フォントサイズ20＝約27文字
							// 安全マージンとって25
							int divider = 25;
							// Splits the question into 25-character lines: a 60-character text
							// gives (59 / 25) + 1 = 3 lines of 25, 25 and 10. An empty text gives
							// (-1 / 25) + 1 = 1 and one empty line, since integer division
							// truncates toward zero.
							for (int line = 0; line < ((que.Length - 1) / divider) + 1; line++)
							{
                                int length = Math.Min((line + 1) * divider, que.Length) - (line * divider);
								buf.AppendLine(
                                    que.Substring(line * divider, length));
							}
							// 改行
							buf.AppendLine();

							// 選択肢を突っ込む
							for (int choice = 0; choice < 5; choice++)
							{
                                // answerIndexes is a permutation of 0 to 4, and position p shows
                                // Answer[answerIndexes[p]] with label p + 1. Horizontal choices
                                // share one line separated by spaces; otherwise each gets its own
                                // line.
                                if (question.IsHorizontalChoice == true)
                                {
                                    // 横書き
                                    buf.Append(
                                        (choice + 1) + "." + question.Answer[answerIndexes[choice]] + " ");
                                }
                                else
                                {
                                    // 縦書き
                                    buf.AppendLine(
                                        (choice + 1) + "." + question.Answer[answerIndexes[choice]]);
                                }
							}
                            // 改行
                            if (question.IsHorizontalChoice == true)
                            {
                                // Ends the single line of horizontal choices.
                                buf.AppendLine();
                            }

                            // 書き出し
                            this.MakeJptx(scenaFolder + "\\" + qname, 542, 420, 10,
                                "FFFFFF", buf.ToString());

                            // 表示ページに追加
                            choLevel2.Children.Add(contentSP);

                            /// 正解用
                            // 数字を3桁に変換する
                            // 回答も同じものにしておく
                            qname = "jptx\\sp" + num.ToString(fstr) + ".jptx";
                            // 選択肢の分岐
                            ContentData contentNG = new ContentData();
                            // Branches on the 選択肢 variable; under it go a view for the correct
                            // value corr and a Default view for every other value.
                            contentNG.Kind = 17;
                            contentNG.Version = VERSION;
                            contentNG.Choice = k.ToString();
                            contentNG.Data = new BaseContent(ContentType.BranchMultiStep);
                            contentNG.Data.StringData = "選択肢";
                            // ビューチェンジ
                            ContentData contentNGLev1 = new ContentData();
                            contentNGLev1.Version = VERSION;
                            contentNGLev1.Kind = VIEWCHANGE;
                            // Answer index 0 is the correct one, and corr is the position holding
                            // it: with the order [3, 0, 4, 1, 2], corr is 1 and the correct choice
                            // is shown as "2.".
                            contentNGLev1.Choice = corr.ToString();
                            contentNGLev1.Data = new ViewChangeContent();
                            ViewChangeContent vcNG = (ViewChangeContent)contentNGLev1.Data;

                            cell = new CellData();
                            cell.Version = VERSION;
                            cell.FileName = "Black.bmp";
                            cell.Left = 0;
                            cell.Top = 0;
                            cell.Width = 632;
                            cell.Height = 420;
                            cell.MaskOn = true;
                            cell.FlagName = null;
                            cell.Visible = true;
                            vcNG.Cells.Add(cell);
                            cell = new CellData();
                            cell.Version = VERSION;
                            cell.FileName = qname;
                            cell.Left = 90;
                            cell.Top = 0;
                            cell.Width = 542;
                            cell.Height = 420;
                            cell.MaskOn = true;
                            cell.FlagName = null;
                            cell.Visible = true;
                            vcNG.Cells.Add(cell);

                            // 正解表示
                            qname = "jptx\\corr.jptx";
                            // Adds the corr.jptx banner at (10, 72) over the question.
                            cell = new CellData();
                            cell.Version = VERSION;
                            cell.FileName = qname;
                            cell.Left = 10;
                            cell.Top = 72;
                            cell.Width = 80;
                            cell.Height = 30;
                            cell.MaskOn = true;
                            cell.FlagName = null;
                            cell.Visible = true;
                            vcNG.Cells.Add(cell);

                            // 解説を作る
                            if (question.Expression != null)
                            {
                                // 数字を3桁に変換する
                                // 回答も同じものにしておく
                                qname = "jptx\\sp" + num.ToString(fstr) + "_exp.jptx";
                                // The explanation cell sits at y 200 and is added only when
                                // Expression is not null. Its file is written once here; the
                                // Default branch below refers to the same file.
                                cell = new CellData();
                                cell.Version = VERSION;
                                cell.FileName = qname;
                                cell.Left = 90;
                                cell.Top = 200;
                                cell.Width = 542;
                                cell.Height = 420;
                                cell.MaskOn = true;
                                cell.FlagName = null;
                                cell.Visible = true;
                                vcNG.Cells.Add(cell);

                                buf = new StringBuilder();
                                buf.Append(question.Expression);
                                // 書き出し
                                this.MakeJptx(scenaFolder + "\\" + qname, 542, 420, 10,
                                    "FFFFFF", buf.ToString());
                            }

                            // システムE
                            // 再生状態
                            ContentData seSound = new ContentData();
                            // Plays システム・シグナル.wav as a child of the correct-answer view.
                            seSound.Kind = 9;
                            seSound.Version = VERSION;
                            seSound.Data = new BaseContent(ContentType.PlaySound);
                            seSound.Data.StringData = @"システム・シグナル.wav";
                            contentNGLev1.Children.Add(seSound);

                            contentNG.Children.Add(contentNGLev1);

                            /// 不正解
                            // 回答処理
                            // ビューチェンジ
                            ContentData contentOK = new ContentData();
                            contentOK.Version = VERSION;
                            contentOK.Kind = VIEWCHANGE;
                            // "Default" catches every other choice and shows miss(corr + 1), so
                            // corr 1 shows miss2.jptx, which names 2 as correct.
                            contentOK.Choice = "Default";
                            contentOK.Data = new ViewChangeContent();
                            ViewChangeContent vcOK = (ViewChangeContent)contentOK.Data;
                            // 表示
                            cell = new CellData();
                            cell.Version = VERSION;
                            cell.FileName = "Black.bmp";
                            cell.Left = 0;
                            cell.Top = 0;
                            cell.Width = 632;
                            cell.Height = 420;
                            cell.MaskOn = true;
                            cell.FlagName = null;
                            cell.Visible = true;
                            vcOK.Cells.Add(cell);

                            qname = "jptx\\sp" + num.ToString(fstr) + ".jptx";
                            cell = new CellData();
                            cell.Version = VERSION;
                            cell.FileName = qname;
                            cell.Left = 90;
                            cell.Top = 0;
                            cell.Width = 542;
                            cell.Height = 420;
                            cell.MaskOn = true;
                            cell.FlagName = null;
                            cell.Visible = true;
                            vcOK.Cells.Add(cell);

                            // 正解じゃないよ
                            qname = "jptx\\miss" + (corr + 1) + ".jptx";
                            cell = new CellData();
                            cell.Version = VERSION;
                            cell.FileName = qname;
                            cell.Left = 10;
                            cell.Top = 72;
                            cell.Width = 80;
                            cell.Height = 30;
                            cell.MaskOn = true;
                            cell.FlagName = null;
                            cell.Visible = true;
                            vcOK.Cells.Add(cell);

                            // 解説を作る
                            if (question.Expression != null)
                            {
                                // 数字を3桁に変換する
                                // 回答も同じものにしておく
                                qname = "jptx\\sp" + num.ToString(fstr) + "_exp.jptx";
                                // Reuses the explanation file written for the correct branch.
                                cell = new CellData();
                                cell.Version = VERSION;
                                cell.FileName = qname;
                                cell.Left = 90;
                                cell.Top = 200;
                                cell.Width = 542;
                                cell.Height = 420;
                                cell.MaskOn = true;
                                cell.FlagName = null;
                                cell.Visible = true;
                                vcOK.Cells.Add(cell);
                            }

                            // システムE
                            // 再生状態
                            ContentData seError = new ContentData();
                            // Plays システム・エラー.wav as a child of the wrong-answer view.
                            seError.Kind = 9;
                            seError.Version = VERSION;
                            seError.Data = new BaseContent(ContentType.PlaySound);
                            seError.Data.StringData = @"システム・エラー.wav";
                            contentOK.Children.Add(seError);

                            // 回答
                            contentNG.Children.Add(contentOK);
                            // Only existing questions get an answer node in the pla tree.
                            plaLevel2.Children.Add(contentNG);
						}
					}
					choLevel1.Children.Add(choLevel2);
					plaLevel1.Children.Add(plaLevel2);
				}
				choLevel0.Children.Add(choLevel1);
				plaLevel0.Children.Add(plaLevel1);
			}
			// Attaches the display tree to the Package3 start node and the answer tree to the
			// Package4 start node.
			rootQuizPla.Children.Add(choLevel0);
			rootQuizChoice.Children.Add(plaLevel0);

            // 書き出し実行
			packPla.Write(scenaFolder + "\\Package3.wid");
			// Both packages are written only after all 1000 digit paths have been processed.
			packChoice.Write(scenaFolder + "\\Package4.wid");
		}
		// 乱数でランダムな値を得る
		private List<int> GetRandomIndexes()
		{
			// Each shuffle goes on from the seeds that the last one used, reseeding with seed+1
			// every 100 swaps.
			Random rd = new Random(seed++);

			// The generator created above is replaced at i = 0 before any draw, and again at 100,
			// 200 up to 900, so each call advances seed by 11.
			List<int> list = new List<int>();
			for (int i = 0; i < 5; i++)
			{
				// 数現化して貯める
				list.Add(i);
			}

			// 動的に飛ばす
			for (int i = 0; i < Compiler.MAX_QUIZ_NUM; i++)
			{
				// 100回に一回乱数を切り直す
				if (i % 100 == 0) rd = new Random(seed++);

				// Swapping two positions keeps the list a permutation of 0 to 4; when both draws
				// are equal the swap does nothing.
				int symbol = rd.Next(5);
				int symbol2 = rd.Next(5);

				int tempNum = list[symbol];
				list[symbol] = list[symbol2];
				list[symbol2] = tempNum;
			}
			return list;
		}

		// シナリオの表紙
		private void MakeArea(string scenaName, string scenaFolder)
		{
            // jptxファイルのある場所
			string scenaJpexFolder = scenaFolder + "\\jptx";
			// タイトルのjptx
			MakeJptx(scenaJpexFolder + "\\title.jptx", 632, 420, 36, "111111", scenaName);
            
            // title.jptx carries the scenario name in 36-pixel text with colour 111111 on a
            // 632x420 field. Area1 and Area2 are then copied unchanged from resources.
            WidArea wa = new WidArea();
            try
            {
                // 表紙
                wa.Read(this.GetFileResource("Area1"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Area1");
                Application.Exit();
                throw;
            }
            wa.Write(scenaFolder + "\\Area1.wid");

            wa = new WidArea();
            try
            {
                // 裏表紙
                wa.Read(this.GetFileResource("Area2"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Area2");
                Application.Exit();
                throw;
            }
            wa.Write(scenaFolder + "\\Area2.wid");
		}

		// シナリオの概要
		private void MakeWsm(string scenaName, string scenaFolder)
		{
			// Only the scenario name and author are changed; everything else comes from the
			// Summary resource.
			SummaryData summary = new SummaryData();
            try
            {
                // 読み込む
                summary.Read(this.GetFileResource("Summary"));
            }
            catch (Exception)
            {
                MessageBox.Show("リソースが読み込めません。:Summary");
                Application.Exit();
                throw;
            }

			summary.ScenarioName = scenaName;	// 作ったシナリオ名
			// A single space rather than an empty author.
			summary.Author = " ";	// 作者なし
			// 書き出す
			summary.Write(scenaFolder + "\\Summary.wsm");
		}

		/// <summary>
		/// jptxファイルを作る
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="fontPixel"></param>
		/// <param name="fontColor"></param>
		/// <param name="data"></param>
		private void MakeJptx(string filePath, int width, int height, int fontPixel, string fontColor, string data)
		{
			// Builds the jptx text: an init section with size, font and colour settings, then the
			// body between the begin and end markers.
			StringBuilder buf = new StringBuilder();
			try
			{
				buf.AppendLine("[jptx:init]");
				// Width and height come from the caller: 80x30 for banners, 542x420 for questions
				// and explanations, 632x420 for the title.
				buf.AppendLine("backwidth=" + width);
				buf.AppendLine("backheight=" + height);
				buf.AppendLine("lineheight=120");
				buf.AppendLine("backcolor=$000000");
				buf.AppendLine("autoline=1");
				buf.AppendLine("antialias=1");
				buf.AppendLine("fonttransparent=0");
				buf.AppendLine("fontpixels=" + fontPixel);
				buf.AppendLine("fontface=ＭＳ 明朝");
				buf.AppendLine("fontcolor=$" + fontColor);
				buf.AppendLine("[jptx:begin]");
				// data may already contain CRLF line breaks, as in the question text, and is
				// placed between the begin and end markers as given.
				buf.AppendLine(data);		// 見出し
				buf.AppendLine("[jptx:end]");

				// Written in code page 932 (Shift_JIS), replacing any existing file at that path.
				System.IO.File.WriteAllText(filePath, buf.ToString(), Encoding.GetEncoding(932));
			}
			catch (Exception)
			{
				MessageBox.Show("jptxファイルの書き出しに失敗。");
				Application.Exit();
				// Rethrown so that MakeFile stops the remaining steps after the exit request.
				throw;
			}
		}

		// ファイルドロップやめて～！
		private void Compiler_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only file drops get an effect; anything else keeps the default of none, so the form
			// refuses it.
			if (e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
				e.Effect = System.Windows.Forms.DragDropEffects.All;
		}

		// ファイルドロップよっくんな～
		private void Compiler_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// ドロップされたデータがファイルかどうか調べる
			if ((e.Data.GetDataPresent(DataFormats.FileDrop)))
			{
				// ドロップされたすべてのファイル名を取得する
				string[] fileName = (string[])e.Data.GetData(DataFormats.FileDrop);
				// 存在しないファイルがまざってたら弾く
				if (fileName.Length == 1 && File.Exists(fileName[0]))
				{
					// Accepted only when exactly one existing file is dropped; several files are
					// ignored as a whole.
					this.filename = fileName[0];
					// 起動処理
					OpenProcess();
				}
			}
		}
    }
}
