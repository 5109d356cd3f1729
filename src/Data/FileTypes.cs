/*
 * Defines the base for every serialized scenario piece, plus the area, battle and flag-index file
 * types. FileIO turns a path or byte array into a ShiftJisReader, or a path into a ShiftJisWriter,
 * and hands it to the subclass's Read or Write. Read(string) remembers the path so that Write()
 * and Delete() can reuse it later. WidArea and WidBattle share a header of id byte, image, name
 * and a packed number/version word, followed by count-prefixed lists. Their Write methods emit the
 * same sequence as their Read methods.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Compiler.Data
{
	/// <summary>
	/// 5tq2 シナリオファイルが持つ内容を表現します。
	/// </summary>
	public abstract class FileIO
	{
		private string fullpath;
		public abstract void Read(ShiftJisReader r);
		public abstract void Write(ShiftJisWriter w);

		/// <summary>
		/// ファイルのフルパスを取得・設定します。
		/// </summary>
		public string FullPath{ get{ return fullpath; } set{ fullpath = value; } }

		public FileIO()
		{
		}
		/// <summary>
		/// Calls the subclass's Read before its constructor body runs; this works for WidArea and
		/// WidBattle because C# runs their field initializers (lists, image) before this base
		/// constructor.
		/// </summary>
		public FileIO(string fullpath)
		{
			Read(fullpath);
		}
		/// <summary>
		/// 指定されたファイルを読み込み、そのパスを記憶します。
		/// </summary>
		public virtual void Read(string fullpath)
		{
			// Stored before reading, so FullPath is set even if the read throws.
			this.fullpath = fullpath;
			using(var r = new ShiftJisReader(File.OpenRead(fullpath)))
				Read(r);
		}
		/// <summary>
		/// Leaves FullPath untouched, so a later Write() uses whatever path was stored before.
		/// </summary>
		public virtual void Read(byte[] allBytes)
		{
			using(var r = new ShiftJisReader(new MemoryStream(allBytes)))
				Read(r);
		}
		/// <summary>
		/// 指定されたファイルに上書き保存します。
		/// </summary>
		/// <param name="fullpath">保存先のフルパス</param>
		public virtual void Write(string fullpath)
		{
			// File.Create truncates an existing file, so the whole file is replaced.
			using(var w = new ShiftJisWriter(File.Create(fullpath)))
				Write(w);
		}
		/// <summary>
		/// 最後にファイルを開いた場所に上書き保存します。
		/// </summary>
		public virtual void Write()
		{
			// Needs a path stored by Read(string) or FullPath; a new instance has none.
			Write(fullpath);
		}
		public virtual void Delete()
		{
			// Checked first, so deleting a missing file does nothing.
			if(File.Exists(fullpath))
				File.Delete(fullpath);
		}
	}


	/// <summary>
	/// 5tq2データエリアを表します。
	/// </summary>
	public class WidArea : FileIO
	{
		private byte widid;
		private string name;
		/// <summary>
		/// Packs two values as FileNumber + Version × Const.VersionOffset; for an offset of 100,
		/// 305 gives Version 3 and FileNumber 5. Each setter rebuilds the word from the other
		/// part's current value, and a FileNumber at or above the offset spills into Version.
		/// </summary>
		private uint numberANDversion;
		private byte custom;

		/// <summary>
		/// Read and written in the header between the id and the name; the class never replaces
		/// this instance.
		/// </summary>
		private ImageData nullImage = new ImageData();

		public WidIDtype WidID{ get{ return (WidIDtype)widid; } }
		/// <summary>
		/// 必ずnullの画像インスタンスを返却します。
		/// </summary>
		public ImageData Image{ get{ return nullImage; } }

		/// <summary>
		/// エリア名を取得・設定します。
		/// </summary>
		public string AreaName{ get{ return name; } set{ name = value; } }
		/// <summary>
		/// 引き継ぎ用のバージョン情報を取得・設定します。
		/// </summary>
		public uint Version{ get{ return numberANDversion / Const.VersionOffset; } set{ numberANDversion = FileNumber + value * Const.VersionOffset; } }
		/// <summary>
		/// 対応するIDをファイル名に持つ必要があるウィッドにおける、必ず一致するべき番号を取得・設定します。
		/// </summary>
		public uint FileNumber{ get{ return numberANDversion % Const.VersionOffset; } set{ numberANDversion = value + Version * Const.VersionOffset; } }

		private List<EventData> eventList = new List<EventData>();
		/// <summary>
		/// イベントデータのリストを取得します。
		/// </summary>
		public List<EventData> Events{ get{ return eventList; } }

		/// <summary>
		/// カード位置を任意に指定するかどうかを取得・設定します。
		/// </summary>
		public bool CustomCardPosition{ get{ return custom != 0; } set{ custom = (byte)(value ? 1 : 0); } }

		private List<MenuData> menuList = new List<MenuData>();
		/// <summary>
		/// メニューデータのリストを取得します。
		/// </summary>
		public List<MenuData> Menus{ get{ return menuList; } }
		private List<CellData> cellList = new List<CellData>();
		/// <summary>
		/// セルデータのリストを取得します。
		/// </summary>
		public List<CellData> Cells{ get{ return cellList; } }


		public WidArea()
		{
		}
		public WidArea(string fullpath)
			: base(fullpath)
		{
		}

		/// <summary>
		/// Layout: id, image, name, packed word, event count and events, custom-position byte, menu
		/// count and menus, cell count and cells. All lists are appended to, so a fresh instance is
		/// expected.
		/// </summary>
		public override void Read(ShiftJisReader r)
		{
			widid = r.ReadByte();
			nullImage.Read(r);
			name = r.ReadString();
			numberANDversion = r.ReadUInt32();

			uint count;
			count = r.ReadUInt32();
			while(count != 0)
			{
				var ed = new EventData();
				ed.Read(r);
				Events.Add(ed);

				count--;
			}
			custom = r.ReadByte();
			count = r.ReadUInt32();
			while(count != 0)
			{
				var md = new MenuData();
				md.Read(r);
				Menus.Add(md);

				count--;
			}

			count = r.ReadUInt32();
			while(count != 0)
			{
				var cd = new CellData();
				cd.Read(r);
				Cells.Add(cd);

				count--;
			}
		}
		/// <summary>
		/// Emits the same sequence as Read, taking each count from its list at write time.
		/// </summary>
		public override void Write(ShiftJisWriter w)
		{
			w.Write(widid);
			nullImage.Write(w);
			w.Write(name);
			w.Write(numberANDversion);

			w.Write(Events.Count);
			foreach(var ed in Events)
				ed.Write(w);
			w.Write(custom);
			w.Write(Menus.Count);
			foreach(var md in Menus)
				md.Write(w);

			w.Write(Cells.Count);
			foreach(var cd in Cells)
				cd.Write(w);
		}
	}

	/// <summary>
	/// 5tq2データバトルを表します。
	/// </summary>
	public class WidBattle : FileIO
	{
		private byte widid;
		private string name;
		/// <summary>
		/// Packed the same way as in WidArea.
		/// </summary>
		private uint numberANDversion;
		private byte custom;

		private ImageData nullImage = new ImageData();

		public WidIDtype WidID { get { return (WidIDtype)widid; } }
		/// <summary>
		/// 必ずnullの画像インスタンスを返却します。
		/// </summary>
		public ImageData Image { get { return nullImage; } }

		/// <summary>
		/// バトル名を取得・設定します。
		/// </summary>
		public string BattleName { get { return name; } set { name = value; } }
		/// <summary>
		/// 引き継ぎ用のバージョン情報を取得・設定します。
		/// </summary>
		public uint Version { get { return numberANDversion / Const.VersionOffset; } set { numberANDversion = FileNumber + value * Const.VersionOffset; } }
		/// <summary>
		/// 対応するIDをファイル名に持つ必要があるウィッドにおける、必ず一致するべき番号を取得・設定します。
		/// </summary>
		public uint FileNumber { get { return numberANDversion % Const.VersionOffset; } set { numberANDversion = value + Version * Const.VersionOffset; } }

		private List<EventData> eventList = new List<EventData>();
		/// <summary>
		/// イベントデータのリストを取得します。
		/// </summary>
		public List<EventData> Events { get { return eventList; } }

		/// <summary>
		/// カード位置を任意に指定するかどうかを取得・設定します。
		/// </summary>
		public bool CustomCardPosition { get { return custom != 0; } set { custom = (byte)(value ? 1 : 0); } }

		private List<EnemyData> enemyList = new List<EnemyData>();
		/// <summary>
		/// 敵データのリストを取得します。
		/// </summary>
		public List<EnemyData> Enemies { get { return enemyList; } }

		private string bgmFilename;
		/// <summary>
		/// バトルBGMのファイル名を取得・設定します。
		/// </summary>
		public string BGMFile { get { return bgmFilename; } set { bgmFilename = value; } }

		public WidBattle()
		{
		}
		public WidBattle(string fullpath)
			: base(fullpath)
		{
		}

		/// <summary>
		/// Same header and event list as WidArea, then enemies in place of menus and cells, ending
		/// with the BGM file name.
		/// </summary>
		public override void Read(ShiftJisReader r)
		{
			widid = r.ReadByte();
			nullImage.Read(r);
			name = r.ReadString();
			numberANDversion = r.ReadUInt32();

			uint count;
			count = r.ReadUInt32();
			while (count != 0)
			{
				var ed = new EventData();
				ed.Read(r);
				Events.Add(ed);

				count--;
			}
			custom = r.ReadByte();
			count = r.ReadUInt32();
			while (count != 0)
			{
				var md = new EnemyData();
				md.Read(r);
				Enemies.Add(md);

				count--;
			}

			bgmFilename = r.ReadString();
		}
		public override void Write(ShiftJisWriter w)
		{
			w.Write(widid);
			nullImage.Write(w);
			w.Write(name);
			w.Write(numberANDversion);

			w.Write(Events.Count);
			foreach (var ed in Events)
				ed.Write(w);
			w.Write(custom);
			w.Write(Enemies.Count);
			foreach (var md in Enemies)
				md.Write(w);

			w.Write(bgmFilename);
		}
	}


	/// <summary>
	/// 5tq2データインデックスを表します。
	/// </summary>
	public class FlagIndexData : FileIO
	{
		private string name;
		private byte initial;
		/// <summary>
		/// Holds two strings at indexes 0 and 1.
		/// </summary>
		private string[] values = new string[2];

		/// <summary>
		/// ユーザーによる、インデックス名を取得・設定します。
		/// </summary>
		public string FlagName { get { return name; } set { name = value; } }
		/// <summary>
		/// 初期値を取得・設定します。
		/// </summary>
		public byte InitialValue { get { return initial; } set { initial = value; } }
		/// <summary>
		/// それぞれの値に対応することばを配列で返却します。
		/// </summary>
		public string[] ValueStrings { get { return values; } }

		public FlagIndexData()
		{
		}

		/// <summary>
		/// The two value strings are stored in reverse: the first string in the file goes to
		/// values[1] and the second to values[0].
		/// </summary>
		public override void Read(ShiftJisReader r)
		{
			name = r.ReadString();
			initial = r.ReadByte();
			for(int i = 1; i >= 0; i--)
				values[i] = r.ReadString();
		}
		/// <summary>
		/// Writes values[1] before values[0] to match Read.
		/// </summary>
		public override void Write(ShiftJisWriter w)
		{
			w.Write(name);
			w.Write(initial);
			for(int i = 1; i >= 0; i--)
				w.Write(values[i]);
		}

	}
}
