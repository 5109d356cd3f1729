/*
 * Loads quiz questions grouped into eight genres from one of three sources: a binary 5TQ stream, a
 * single Shift-JIS 5TX text file, or a set of eight numbered text files for the QTN type. Read
 * fills listHeaders with eight genre headers (name and question count) and appends the questions
 * to QuizDatas in genre order. Because of that order, a flat index into QuizDatas can be mapped
 * back to its genre by summing header counts, which GetGenreName and GetGenreIndex do. The read
 * type is fixed at construction, and Read has to run before either lookup.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Compiler.Data
{
    /// <summary>
    /// 5TX,5TQ,5TPファイル、Quizファイルの入出力をおこなうクラス
    /// 現在書き込み機能は実装していない
    /// </summary>
    public class GotakuFile : FileIO
    {
        //２のナンバリングを追加(2023/6/4)
        private const string V2 = "v2";

        /// <summary>
        /// Chooses which branch of Read parses the input; only GOTAKU_5TQ uses the reader passed to
        /// Read, while the other two open files through FullPath.
        /// </summary>
        public enum ReadFileType
        {
            GOTAKU_5TQ,
            GOTAKU_5TX,
            GOTAKU_QTN
        }

        public enum GOTAKU_5TX_VERSION
        {
            VERSION1,
            VERSION2
        }

        /// <summary>
        /// Stays GOTAKU_5TQ when the parameterless constructor is used.
        /// </summary>
        private ReadFileType type = ReadFileType.GOTAKU_5TQ;

        /// <summary>
        /// Set during Read from the 5TX header line or from the first QTN file's marker line; stays
        /// VERSION1 for 5TQ input.
        /// </summary>
        private GOTAKU_5TX_VERSION version = GOTAKU_5TX_VERSION.VERSION1;

        /// <summary>
        /// Holds eight genre headers once Read has run; the lookups index it from 0 to 7, so
        /// calling them before Read throws.
        /// </summary>
        private List<GotakuHeader> listHeaders = new List<GotakuHeader>();

        /// <summary>
        /// Questions of all genres in header order; Read appends without clearing, so each instance
        /// should be read only once.
        /// </summary>
        public List<GotakuQuestion> QuizDatas = new List<GotakuQuestion>();

        public GotakuFile() { }

        public GotakuFile(ReadFileType readType)
        {
            type = readType;
        }

        public override void Read(ShiftJisReader r)
        {
            switch (type)
            {
                case ReadFileType.GOTAKU_5TQ:
                    Stream strm = r.BaseStream;
                    // The binary layout is eight headers first, then each genre's questions in the
                    // same order, so the counts read here decide how many question records follow.
                    for (int i = 0; i < 8; i++)
                    {
                        GotakuHeader header = new GotakuHeader();
                        header.Read(r);
                        listHeaders.Add(header);
                    }
                    for (int i = 0; i < 8; i++)
                    {
                        int cnt = listHeaders[i].questionCnt;
                        for (int j = 0; j < cnt; j++)
                        {
                            GotakuQuestion question = new GotakuQuestion();
                            question.Read(r);
                            QuizDatas.Add(question);
                        }
                    }
                    break;

                case ReadFileType.GOTAKU_5TX:
                    // This branch ignores the reader and reads the whole file at FullPath as code
                    // page 932 (Shift-JIS).
                    string[] lines = File.ReadAllLines(FullPath, Encoding.GetEncoding(932));
                    List<string> lstLines = new List<string>();

                    foreach (string line in lines)
                    {
                        lstLines.Add(line);
                    }

                    // An empty file, or a first line matching neither known header string, raises
                    // IOException before any header is created.
                    if (lstLines.Count == 0) throw new IOException();

                    //２出力バージョンをサポートしたので特定文字列をチェックする(2023/6/4)
                    if (lstLines[0] == "5TX - Source file for 'GOTAKU' - 1.00") version = GOTAKU_5TX_VERSION.VERSION1;
                    else if (lstLines[0] == "5TX - Source file for '5TQ2CW' - 2.00") version = GOTAKU_5TX_VERSION.VERSION2;
                    else throw new IOException();

                    // Headers are created up front so that an early return on a short file still
                    // leaves eight entries, with defaults for the genres not reached.
                    for (int i = 0; i < 8; i++)
                    {
                        GotakuHeader header = new GotakuHeader();
                        listHeaders.Add(header);
                    }

                    int offset = 1;

                    if (lstLines.Count <= offset) return;

                    if (isHankaku(lstLines[offset]) && !lstLines[offset].StartsWith(@"/"))
                    {
                        offset++;
                        if (lstLines.Count <= offset) return;
                        if (isHankaku(lstLines[offset]) && !lstLines[offset].StartsWith(@"/"))
                        {
                            string playerFileName = lstLines[offset];
                            playerFileName = playerFileName.ToLower();

                            if (playerFileName.EndsWith(".5td"))
                            {
                                if (playerFileName.Length <= 12)
                                {
                                    for (int i = 0; i < 8; i++)
                                    {
                                        listHeaders[i].playerFileName = playerFileName;
                                    }
                                }
                            }
                        }
                    }
                    offset++;

                    // Each genre is a name line, a count line, then that many six-line records
                    // (question and five answers); running out of lines ends parsing and leaves
                    // the remaining headers at their defaults.
                    for (int i = 0; i < 8; i++)
                    {
                        if (lstLines.Count <= offset) return;
                        listHeaders[i].genreName = lstLines[offset]; offset++;//ジャンル名
                        if (lstLines.Count <= offset) return;
                        int n = 0;
                        // A count that does not parse, or that is zero or negative, marks the
                        // genre as empty, and only the count line is skipped.
                        if (int.TryParse(lstLines[offset], out n) && n > 0)
                        {
                            listHeaders[i].questionCnt = (ushort)n;
                            offset++;
                            for (int j = 0; j < n; j++)
                            {
                                // Quiz+6行未満はEOF扱い
                                if (lstLines.Count <= (offset + 5)) return;
                                GotakuQuestion gq = new GotakuQuestion();

                                string questionLine = lstLines[offset];

                                // In version 2 an @HC prefix must come before @EE, and the text
                                // after @EE is split on @EQ into question and explanation. For
                                // example, '@HC@EEWhat?@EQBecause' gives a horizontal-choice
                                // question 'What?' with Expression 'Because'. Zero or several @EQ
                                // markers raise IOException.
                                if (version != GOTAKU_5TX_VERSION.VERSION1)
                                {
                                    if (questionLine.StartsWith(GotakuCommandOption.HC))
                                    {
                                        questionLine = questionLine.Substring(GotakuCommandOption.HC.Length);
                                        gq.IsHorizontalChoice = true;
                                    }

                                    if (questionLine.StartsWith(GotakuCommandOption.EE))
                                    {
                                        questionLine = questionLine.Substring(GotakuCommandOption.EE.Length);
                                        string[] sp = questionLine.Split(new string[] { GotakuCommandOption.EQ }, StringSplitOptions.None);
                                        if (sp.Length != 2)
                                        {
                                            throw new IOException();
                                        }
                                        gq.Expression = sp[1];
                                        questionLine = sp[0];
                                    }
                                }

                                gq.Question = questionLine;
                                // The five lines after the question become Answer in file order.
                                gq.Answer.Add(lstLines[offset + 1]);
                                gq.Answer.Add(lstLines[offset + 2]);
                                gq.Answer.Add(lstLines[offset + 3]);
                                gq.Answer.Add(lstLines[offset + 4]);
                                gq.Answer.Add(lstLines[offset + 5]);

                                QuizDatas.Add(gq);
                                offset += 6;
                            }
                        } 
                        else
                        {
                            listHeaders[i].questionCnt = 0;
                            offset++;
                        }
                    }
                    break;

                case ReadFileType.GOTAKU_QTN:
                    //バージョン指定ナンバリングコマンドを行頭に付けなくしたので最初に設定した値を保持するためのコードと、
                    //バージョンを切り替えた時に例外を投げるコードを追加(2023/6/4)
                    bool isConfirm = true;

                    // Eight headers are created first so that missing files leave default entries
                    // in place.
                    for (int i = 0; i < 8; i++)
                    {
                        GotakuHeader header = new GotakuHeader();
                        listHeaders.Add(header);
                    }

                    for (int i = 0; i < 8; i++)
                    {
                        // The path of file i+1 is FullPath with its last character replaced by a
                        // digit from 1 to 8; absent files are skipped, and their genre stays
                        // empty.
                        string filePath = FullPath.Substring(0, FullPath.Length - 1) + (i + 1);
                        if (!File.Exists(filePath))
                        {
                            continue;
                        }
                        lines = File.ReadAllLines(filePath, Encoding.GetEncoding(932));
                        lstLines = new List<string>(lines);
                        // Lines starting with '/' are removed anywhere in the file before parsing;
                        // the loop runs backwards so that RemoveAt never shifts lines it has not
                        // yet visited.
                        for (int j = lstLines.Count - 1; j >= 0; j--)
                        {
                            if (lstLines[j].StartsWith(@"/")) lstLines.RemoveAt(j);
                        }
                        listHeaders[i].questionCnt = 0;

                        ushort quizCnt = 0;

                        offset = 0;
                        if (lstLines.Count <= offset) continue;
                        listHeaders[i].genreName = lstLines[offset]; offset++;//ジャンル名
                        if (lstLines.Count <= offset) continue;

                        // The line after the genre name is always taken as the version marker:
                        // exactly 'v2' means version 2, anything else means version 1, and the
                        // line is consumed either way.
                        string strVersion = lstLines[offset];

                        GOTAKU_5TX_VERSION target = strVersion == V2 ? GOTAKU_5TX_VERSION.VERSION2 : GOTAKU_5TX_VERSION.VERSION1;

                        // The first existing file fixes the version for all of them; a later file
                        // with a different marker raises IOException after the earlier files'
                        // questions have already been added.
                        if (isConfirm)
                        {
                            isConfirm = false;

                            version = target;
                        }
                        else
                        {
                            if (version != target)
                            {
                                throw new IOException();
                            }
                        }

                        offset++;
                        // Records here are seven lines long: question, five answers and a trailing
                        // line. A record needs at least six lines. The seventh line becomes
                        // Expression only in version 2 and only when it exists; in version 1 it is
                        // skipped.
                        while (true)
                        {
                            // Quiz+6行未満はEOF扱い
                            if (lstLines.Count <= (offset + 5)) break;
                            GotakuQuestion gq = new GotakuQuestion();

                            string questionLine = lstLines[offset];

                            if (version != GOTAKU_5TX_VERSION.VERSION1)
                            {
                                if (questionLine.StartsWith(GotakuCommandOption.HC))
                                {
                                    questionLine = questionLine.Substring(GotakuCommandOption.HC.Length);
                                    gq.IsHorizontalChoice = true;
                                }

                                //解説分のインデントチェック(2023/6/4)
                                if (lstLines.Count > (offset + 6))
                                {
                                    gq.Expression = lstLines[offset + 6];
                                }
                            }

                            gq.Question = questionLine;
                            gq.Answer.Add(lstLines[offset + 1]);
                            gq.Answer.Add(lstLines[offset + 2]);
                            gq.Answer.Add(lstLines[offset + 3]);
                            gq.Answer.Add(lstLines[offset + 4]);
                            gq.Answer.Add(lstLines[offset + 5]);

                            QuizDatas.Add(gq);
                            quizCnt++;
                            offset += 7;
                        }
                        listHeaders[i].questionCnt = quizCnt;
                    }
                    break;

                default:
                    break;
            }
        }

        public override void Write(ShiftJisWriter w)
        {

        }

        /// <summary>
        /// True when every character encodes to a single byte in code page 932, that is, the string
        /// holds only half-width characters; an empty string also gives true.
        /// </summary>
        private bool isHankaku(string str)
        {
            int n = Encoding.GetEncoding(932).GetByteCount(str);
            return n == str.Length;
        }

        /// <summary>
        /// Walks the cumulative question counts: with counts 3, 0, 5 and quizIndex 4, the running
        /// total first exceeds 4 at genre 2, whose name is returned. An index at or past the total
        /// returns an empty string.
        /// </summary>
        public string GetGenreName(int quizIndex)
        {
            int n = 0;
            for (int i = 0; i < 8; i++)
            {
                n += listHeaders[i].questionCnt;
                if (n > quizIndex)
                {
                    return listHeaders[i].genreName;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the position inside the matching genre: with counts 3, 0, 5, quizIndex 4 gives 4
        /// - 3 = 1. Genres with zero questions never match, and an index past the total gives -1.
        /// </summary>
        public int GetGenreIndex(int quizIndex)
        {
            int n = 0;
            int p = 0;
            for (int i = 0; i < 8; i++)
            {
                p = n;
                n += listHeaders[i].questionCnt;
                if (n > quizIndex)
                {
                    //ジャンル先頭のオフセットは記録してあるので、ここではジャンル内のクイズ番号だけでいい
                    return quizIndex - p;
                }
            }
            return -1;
        }
    }
}
