/*
 * Event handlers and helpers for a Windows Forms device configurator. They restart a device over
 * both the serial port and an RF buffer, and save the device, temporary and interface lists as
 * semicolon-separated text files. They also read interface lists back, download data into a binary
 * file, post a chosen file to an HTTP server over a raw TCP socket, send "RM+" setup strings to
 * the modem on ComPort, and stream a program file to the device in 135-byte chunks. Most exchanges
 * block the UI thread: they reset WaitNKE, write, then wait up to 2000 ms, with bWaitAnswer or
 * bCommand/bCmdOK set around the wait. Shared form fields carry data between steps: split is
 * filled by the line checkers and read by their callers, and head, header, tail, Fs, client and
 * stream carry one HTTP request through its stages.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Threading;
using System.Runtime.InteropServices;
using System.Collections.Generic;

namespace SollaNor
{
    public partial class Garvevia : Form
    {
        #region Подготовка
        //====================================================================
        // Удаляет устройство из списка прочитанных устройств по его Id и Type
        //====================================================================
        void DeleteFromTempView(DevDefin dev)
        {
            // Linear scan of TempView where every item's Tag must be a TempDev, or the cast
            // throws. Only the first item whose Device equals dev is removed, and when nothing
            // matches the list is left unchanged.
            ListViewItem lv_select = null;
            TempDev dp_test;
            foreach (ListViewItem lvi in TempView.Items)
            {
                dp_test = (TempDev)lvi.Tag;
                if (dp_test.Device.Equals(dev))
                {
                    lv_select = lvi;
                    break;
                }
            }
            if (lv_select != null)
            {
                // The removal happens after the foreach ends, because removing an item while
                // enumerating Items would throw InvalidOperationException.
                TempView.Items.Remove(lv_select);
                TempView.Refresh();
            }
        }


        #endregion

        #region Рестарт прибора

        //=======================
        // Рестарт прибора
        //=======================
        private unsafe void btnReset_Click(object sender, EventArgs e)
        {
            // Builds a reset frame, sends the same bytes over the serial port and through RfBuf,
            // then blocks the UI thread for up to 2 seconds waiting for WaitNKE to be signalled.
            CmdOne cd = new CmdOne();

            cd.Head = SetCommonField(new CmdHead(), sizeof(CmdOne) - 7); // 7 байт сам формат-- за вычетом
            // Устанавливаем все байты команды
            cd.Cmd = (ushort)UdCmd.UD_RESET;
            // sendCmd is set before any bytes go out, so it already holds UD_RESET when a reply
            // can arrive.
            sendCmd = UdCmd.UD_RESET;

            // The reset frame carries no data value, so DIFS, VIFS and val are zeroed. They must
            // be set before the checksum below, which covers them.
            cd.DIFS = 0;
            cd.VIFS = 0;
            cd.val = 0;
            // The checksum covers the 6 bytes of the struct's memory starting at Cmd. Any of those
            // fields written after this line would leave CRC_B2 stale.
            cd.CRC_B2 = WMB_CRC((byte*)&cd.Cmd, 6); // Расчет контоольной суммы

            // The event is reset before sending. A signal left from an earlier exchange would
            // otherwise end the wait at once, and resetting after the write could erase a fast
            // reply.
            WaitNKE.Reset();
            // В случае RS-Serialize
            byte[] ComSendBlock = Serialize(cd);
            // Drops any bytes still queued for transmission, so the new frame is not sent after
            // leftovers.
            ComPort.DiscardOutBuffer();
            // Writes exactly sizeof(CmdOne) bytes of the serialized frame.
            ComPort.Write(ComSendBlock, 0, sizeof(CmdOne));
            // В случае RF-Serialize
            fixed (byte* p = RfBuf)
            {
                // The fixed block pins RfBuf while the struct is copied into it. The third
                // argument true tells the marshaller to free old content at the target first.
                // RfOut is called after the copy, so the RF path holds the same frame as the
                // serial path.
                Marshal.StructureToPtr(cd, (IntPtr)p, true);
                RfOut();
            }
            bWaitAnswer = true; // Ожидание приема
            // WaitOne returns false on timeout. In that case the status strip shows WaitErr; on
            // success nothing is written here.
            bool Ret=WaitNKE.WaitOne(2000);
            bWaitAnswer = false;
            if (!Ret) TslResult.Text = WaitErr;
        }


        #endregion

        #region Создание файлов конфигурации

        /// <summary>
        /// Cancelling the dialog clears PathBox, which the save and download handlers then reject
        /// as "path not set".
        /// </summary>
        private void btnPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                PathBox.Text = folderBrowserDialog1.SelectedPath;
            else
                PathBox.Text = String.Empty;
        }
        //=============================================
        //	Сохранение файла со списком
        //=============================================
        private void btnSaveList_Click(object sender, EventArgs e)
        {
            // Three guards are checked in order: the connection flag bInfRead, a non-empty
            // DevView, and a path. Each shows a warning and returns before anything touches the
            // disk.
            if (!bInfRead)
            {
                MessageBox.Show("Конфигуратор не подключен к Гермесу", "Отсутствие подключения",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (DevView.Items.Count == 0)
            {
                MessageBox.Show("В списке нет устройств", "Список пуст",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (PathBox.Text.Length == 0)
            {
                MessageBox.Show("Укажите путь для записи файла", "Путь не указан",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // The name is "G" plus the ConfBox text plus ".grm". For example, ConfBox "12" in
            // folder D gives D\G12.grm; the Temp and Itf handlers use the prefixes T and I.
            string fname = Path.Combine(PathBox.Text, string.Format("G{0}.grm", ConfBox.Text));

            string[] linesComment = CommentBox.Lines;
            // An empty comment box gives an empty Lines array, so numLines is 0 and neither the
            // comment block nor the separator is written.
            int numLines = linesComment.Count();
            string linefstr = "";
            string Devid = "", Num = "", Ver = "", Man = "";

            byte[] ar;
            // The old file is deleted first because FileMode.CreateNew below throws IOException
            // when the file exists. If the delete fails, a message is shown and nothing is
            // written.
            if (File.Exists(fname))
            {
                try { File.Delete(fname); }
                catch (Exception ex)
                {                	
                    MessageBox.Show(ex.Message, string.Format("Ошибка удаления файла: {0}", fname),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            // The using block closes the stream even if a write throws. Write errors are not
            // caught in this handler.
            using (FileStream fs = new FileStream(fname, System.IO.FileMode.CreateNew))
            {
                for (int i = 0; i < numLines; i++)
                { // Дополнительные строчки в виде комментариев
                    // Each comment line gets a "// " prefix and CRLF. Lines starting with "//" are
                    // skipped by btnAddItfFromFile_Click and ReadDevice when reading.
                    linefstr = string.Format("// {0}\r\n", linesComment[i]);
                    // Encoding.Default is the machine's ANSI code page, so non-Latin comment text
                    // is encoded differently on different systems. The interface file below uses
                    // code page 1251 explicitly instead.
                    ar = System.Text.Encoding.Default.GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length);
                }
                if (numLines != 0)
                { // Добавим разделитель
                    // A blank line separates the comment block from the data. The readers skip
                    // empty lines.
                    linefstr = string.Format("\r\n");
                    ar = System.Text.Encoding.Default.GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length); // Запись; 
                }
                for (int i = 0; i < DevView.Items.Count; i++)
                {
                    ListViewItem lvi = DevView.Items[i];
                    // Subitem 0 is not written; subitems 1 to 4 become four fields. Cells
                    // "a","b","c","d" give "a;b;c;d\r\n". A ';' inside a cell would add an extra
                    // field.
                    Devid = lvi.SubItems[1].Text;
                    Num = lvi.SubItems[2].Text;
                    Ver = lvi.SubItems[3].Text;
                    Man = lvi.SubItems[4].Text;
                    linefstr = string.Format("{0};{1};{2};{3}\r\n", Devid, Num, Ver, Man);
                    ar = System.Text.Encoding.Default.GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length); // Запись; 
                }
            }
        }

        /// <summary>
        /// Same flow as btnSaveList_Click, but for TempView with prefix "T". Five fields are taken
        /// from subitems 0 to 4, so the first column is included here.
        /// </summary>
        private void btnSaveTemp_Click(object sender, EventArgs e)
        {
            if (!bInfRead)
            {
                MessageBox.Show("Конфигуратор не подключен к Гермесу", "Отсутствие подключения",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (TempView.Items.Count == 0)
            {
                MessageBox.Show("В списке нет устройств", "Список пуст",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (PathBox.Text.Length == 0)
            {
                MessageBox.Show("Укажите путь для записи файла", "Путь не указан",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string fname = Path.Combine(PathBox.Text, string.Format("T{0}.grm", ConfBox.Text));

            string[] linesComment = CommentBox.Lines;
            int numLines = linesComment.Count();
            string linefstr = "";
            string num = "", ver = "", serial = "", man = "", setup = "";

            byte[] ar;
            if (File.Exists(fname))
            {
                try { File.Delete(fname); }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, string.Format("Ошибка удаления файла: {0}", fname),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            using (FileStream fs = new FileStream(fname, System.IO.FileMode.CreateNew))
            {
                for (int i = 0; i < numLines; i++)
                { // Дополнительные строчки в виде комментариев
                    linefstr = string.Format("// {0}\r\n", linesComment[i]);
                    ar = System.Text.Encoding.Default.GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length);
                }
                if (numLines != 0)
                { // Добавим разделитель
                    linefstr = string.Format("\r\n");
                    ar = System.Text.Encoding.Default.GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length); // Запись; 
                }
                for (int i = 0; i < TempView.Items.Count; i++)
                {
                    ListViewItem lvi = TempView.Items[i];
                    num = lvi.SubItems[0].Text;
                    ver = lvi.SubItems[1].Text;
                    serial = lvi.SubItems[2].Text;
                    man = lvi.SubItems[3].Text;
                    setup = lvi.SubItems[4].Text;
                    linefstr = string.Format("{0};{1};{2};{3};{4}\r\n",
                                                        num, ver, serial, man, setup);
                    ar = System.Text.Encoding.Default.GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length); // Запись; 
                }
            }
        }

        /// <summary>
        /// Same flow again, for ItfView with prefix "I". It writes seven fields from subitems 1 to
        /// 7, in the layout that CheckItfLine and btnAddItfFromFile_Click read back.
        /// </summary>
        private void btnSaveItf_Click(object sender, EventArgs e)
        {
            if (!bInfRead)
            {
                MessageBox.Show("Конфигуратор не подключен к Гермесу", "Отсутствие подключения",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (ItfView.Items.Count == 0)
            {
                MessageBox.Show("В списке нет устройств", "Список пуст",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (PathBox.Text.Length == 0)
            {
                MessageBox.Show("Укажите путь для записи файла", "Путь не указан",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            string fname = Path.Combine(PathBox.Text, string.Format("I{0}.grm", ConfBox.Text));
            string[] linesComment = CommentBox.Lines;
            int numLines = linesComment.Count();
            string linefstr = "";
            string devType = "", devNum = "", devVers = "", devMan = "";
            string devItf = "", devAddr = "", devSpeed = "";

            byte[] ar;
            if (File.Exists(fname))
            {
                try { File.Delete(fname); }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, string.Format("Ошибка удаления файла: {0}", fname),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            using (FileStream fs = new FileStream(fname, System.IO.FileMode.CreateNew))
            {
                for (int i = 0; i < numLines; i++)
                { // Дополнительные строчки в виде комментариев
                    linefstr = string.Format("// {0}\r\n", linesComment[i]);
                    // Code page 1251 is also the encoding btnAddItfFromFile_Click reads with, so
                    // text round-trips regardless of the system locale.
                    ar = System.Text.Encoding.GetEncoding(1251).GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length);
                }
                if (numLines != 0)
                { // Добавим разделитель
                    linefstr = string.Format("\r\n");
                    ar = System.Text.Encoding.GetEncoding(1251).GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length); // Запись; 
                }
                for (int i = 0; i < ItfView.Items.Count; i++)
                {
                    ListViewItem lvi = ItfView.Items[i];
                    devType = lvi.SubItems[1].Text;
                    devNum = lvi.SubItems[2].Text;
                    devVers = lvi.SubItems[3].Text;
                    devMan = lvi.SubItems[4].Text;
                    devItf = lvi.SubItems[5].Text;
                    devAddr = lvi.SubItems[6].Text;
                    devSpeed = lvi.SubItems[7].Text;
                    // Field order is type;number;version;manufacturer;interface;address;speed. It
                    // matches split[0] through split[6] as read by btnAddItfFromFile_Click.
                    linefstr = string.Format("{0};{1};{2};{3};{4};{5};{6}\r\n",
                                        devType, devNum, devVers, devMan, devItf, devAddr, devSpeed);
                    ar = System.Text.Encoding.GetEncoding(1251).GetBytes(linefstr);
                    fs.Write(ar, 0, ar.Length); // Запись; 
                }
            }
        }

        //====================================================
        // Проверяем строку файла интерфейсов
        // line - строка, linecount - номер строки
        // возврат - RetOk     - Все норм
        //         - RetCancel - Прерываем все. Выходим из программы
        //         - RetIgnore - Пропускаем строку
        //====================================================
        DialogResult CheckItfLine(int linecount, string line)
        {
            // Starts as OK and becomes Ignore after any failed check the user does not cancel.
            // Checking continues after a failure, so one line can raise up to three messages, and
            // Cancel returns at once. Fields 0, 4, 5 and 6 are not checked here.
            DialogResult dlgres = DialogResult.OK;

            // The parts are stored in the form field split, not a local, because
            // btnAddItfFromFile_Click reads split after this returns. ReadDevice reads split after
            // CheckLine in the same way.
            split = line.Split(';');
            int spn = split.Length;
            // A line with fewer than 7 fields cannot be used: "A;1;2;ABC;X;5" has only 6. Extra
            // fields beyond 7 are accepted and ignored. Any answer other than Cancel is turned
            // into Ignore.
            if (spn < 7)
            {
                dlgres = LineErrorMsg(linecount, line + "\r\nНедостаточно параметров");
                if (dlgres == DialogResult.Cancel) return dlgres;
                return DialogResult.Ignore;
            }
            // Обрезка пробелов вначале и вконце
            for (int i = 0; i < spn; i++) split[i] = split[i].Trim();
            // Производим проверку строки
            // Номер устройства
            bool bm=System.Text.RegularExpressions.Regex.IsMatch(split[1], @"^[0-9]*$");
            // The number pattern uses "*", so an empty number passes. The version pattern below
            // uses "+" and needs at least one digit.
            if (!bm)
            {
                dlgres = LineErrorMsg(linecount, line + "\r\nПараметр 'Номер' [ " + split[1] + " ]" + "\r\nДолжен содержать только цифры");
                if (dlgres == DialogResult.Cancel) return dlgres;
                dlgres = DialogResult.Ignore;
            }
            // версия
            bm = System.Text.RegularExpressions.Regex.IsMatch(split[2], @"^[0-9]+$");
            if (!bm)
            {
                dlgres = LineErrorMsg(linecount, line + "\r\nПараметр 'Версия' [ " + split[2] + " ]" + "\r\nДолжен содержать только цифры");
                if (dlgres == DialogResult.Cancel) return dlgres;
                dlgres = DialogResult.Ignore;
            }
            // производитель
            split[3] = split[3].ToUpper();
            // The manufacturer has already been uppercased, and it stays uppercased in split for
            // the caller. It must be 3 or more Latin letters: "abc" becomes "ABC" and passes,
            // while "AB" or "A1C" fail.
            bm = System.Text.RegularExpressions.Regex.IsMatch(split[3],@"^[a-zA-Z]{3,}$");
            if (!bm)
            {
                dlgres = LineErrorMsg(linecount, line + "\r\nПараметр 'Производитель' [ " + split[3] + " ]" + "\r\nДолжен содержать только латинские буквы");
                if (dlgres == DialogResult.Cancel) return dlgres;
                dlgres = DialogResult.Ignore;
            }
            return dlgres;
        }

        /// <summary>
        /// Each accepted line is loaded into the editing controls: the type, interface and speed
        /// combo items are selected and the text boxes are filled. AddToItfList then adds the
        /// device from those controls, so the controls are the channel between the file and the
        /// list.
        /// </summary>
        private void btnAddItfFromFile_Click(object sender, EventArgs e)
        {
            DialogResult res = openFileDialog1.ShowDialog();
            if (res != DialogResult.OK) return;

            // The list is emptied before the file is read, so it is cleared even if the first line
            // leads to Cancel.
            ItfView.Items.Clear();
            string fname = openFileDialog1.FileName;
            FileInfo f = new FileInfo(fname);
            StreamReader sr = new StreamReader(fname, System.Text.Encoding.GetEncoding(1251));
            string line;
            int linecount = 0;
            // The using statement closes the reader on every exit, including a return from inside
            // the loop.
            using (sr)                          // файл закрывается при любом выходе из цикла
            while ((line = sr.ReadLine()) != null)
            {
                // linecount counts every physical line, including skipped ones, so messages give
                // the line number as seen in a text editor, starting at 1.
                linecount++;
                if (line.Length == 0) continue; 	// Пустая строка, пропускаем
                // Only lines whose first two characters are "//" are skipped; " //x" with a
                // leading space is treated as data.
                if (line.StartsWith("//")) continue; // Это комментарии - пропускаем
                res = CheckItfLine(linecount, line);
                if (res == DialogResult.Cancel) return;
                if (res == DialogResult.Ignore) continue;

                // Определим тип устройства
                bool bFound = false;
                // Matching is exact, case-sensitive string equality against each combo item's
                // ToString(), and the first match is selected.
                for (int i = 0; i < DevTypeBox.Items.Count; i++)
                    if (split[0] == DevTypeBox.Items[i].ToString())
                    {
                        DevTypeBox.SelectedIndex = i; // Отметим в списке
                        bFound = true;
                        break;
                    }
                // On an unknown type, Cancel aborts and Ignore skips the line. Any other answer
                // falls through with DevTypeBox keeping its previous selection. The interface and
                // speed lookups below follow the same scheme.
                if (!bFound)
                {
                    res = LineErrorMsg(linecount, line + "\r\nНеизвестный прибор [ " + split[0] + " ]");
                    if (res == DialogResult.Cancel) return;
                    if (res == DialogResult.Ignore) continue;
                }
                // Заполним данными из файла                
                DevTypeBox.Refresh();
                // These values were already trimmed by CheckItfLine, and the manufacturer was
                // uppercased.
                DevSerialBox.Text = split[1];
                ItfVersBox.Text = split[2];
                ItfManBox.Text = split[3];
                // Интерфейс
                bFound = false;
                for (int i = 0; i < DevItfBox.Items.Count; i++)
                    if (split[4] == DevItfBox.Items[i].ToString())
                    {
                        DevItfBox.SelectedIndex = i; // Отметим в списке
                        bFound = true;
                        break;
                    }
                if (!bFound)
                {
                    res = LineErrorMsg(linecount, line + "\r\nНеизвестный интерфейс [ " + split[4] + " ]");
                    if (res == DialogResult.Cancel) return;
                    if (res == DialogResult.Ignore) continue;
                }
                // The address is copied as it stands; CheckItfLine does not validate it.
                DevAddrBox.Text = split[5];
                // Скорость
                bFound = false;
                for (int i = 0; i < DevBaudBox.Items.Count; i++)
                    if (split[6] == DevBaudBox.Items[i].ToString())
                    {
                        DevBaudBox.SelectedIndex = i; // Отметим в списке
                        bFound = true;
                        break;
                    }
                if (!bFound)
                {
                    res = LineErrorMsg(linecount, line + "\r\nНеизвестный интерфейс [ " + split[6] + " ]");
                    if (res == DialogResult.Cancel) return;
                    if (res == DialogResult.Ignore) continue;
                }
                //--------------------------------
                TslResult.Text = "";
                // The status text is cleared before AddToItfList, and cleared again if the add
                // left exactly CmdOK. Any other text AddToItfList writes stays visible for the
                // next line.
                TslResult.Invalidate();
                AddToItfList(); // Добавляем устройство
                if (TslResult.Text == CmdOK)
                {
                    TslResult.Text = "";
                    TslResult.Invalidate();
                }
            }
            // Runs once after the whole file is read. A Cancel returns earlier and skips it.
            ReadItfList(); // Обновляем список интерфейсов
        }


        #endregion

        #region Работа с Гермесом



        /// <summary>
        /// Only a Yes answer reaches ClearJournal. Closing the box without Yes or No cannot happen
        /// with YesNo buttons.
        /// </summary>
        private void btnClearJournal_Click(object sender, EventArgs e)
        {
            TslResult.Text = "";
            TslResult.Invalidate();
            DialogResult ret = MessageBox.Show("Вы действительно хотите удалить все данные из хурнала?", "Подтверждение удаления данных",
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (ret == DialogResult.No) return;
            ClearJournal();
        }


        #endregion

        #region Загрузка прибора
        //===========================
        // Начало загрузки
        //===========================
        private void btnDownLoad_Click(object sender, EventArgs e)
        {
            TslResult.Text = string.Empty;
            TslResult.Invalidate();
            if (PathBox.Text.Length == 0)
            {
                MessageBox.Show("Укажите путь для записи файла", "Путь не указан",
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            FileMode fm;
            // The extension is "rss" when rbtListen is checked and "dat" otherwise.
            string ext = rbtListen.Checked ? "rss" : "dat";
            string fname = Path.Combine(PathBox.Text, string.Format("G{0}.{1}", ConfBox.Text, ext));
            // Tries the plain name, then _0 through _29. If G5.dat and G5_0.dat exist, G5_1.dat is
            // used. When all 31 exist, the loop ends on the _29 name, and FileMode.Create
            // overwrites it.
            for (int i = 0; i < 30; i++)
            {
                if (!File.Exists(fname)) break;
                fname = Path.Combine(PathBox.Text, string.Format("G{0}_{1}.{2}", ConfBox.Text, i, ext));
            }
            fm = FileMode.Create;
            FileStream fs = File.Open(fname, fm);
            // writer is a form field, so it must be set before the loop for Download to write into
            // it.
            writer = new System.IO.BinaryWriter(fs);
            bEndDownload = false;
            btnAbortDownLoad.Enabled = true;
            // The loop runs on the UI thread and ends only when bEndDownload becomes true. A click
            // on the abort button can only be handled if window messages are processed while the
            // loop runs.
            while (!bEndDownload)
                Download();
            btnAbortDownLoad.Enabled = false;
            writer.Close();
            writer.Dispose();
            TslResult.Invalidate();
        }
        //===========================
        // Обработка Abort
        //===========================
        private void btnAbortDownLoad_Click(object sender, EventArgs e)
        {
            // Only sets the flag. The download loop tests it between Download calls, so the
            // current call runs to its end first.
            bEndDownload = true;
        }


        #endregion
        #region Работа с сервером
        //=============================================
        //	Выбор файла для записи
        //=============================================
        private void btnFileToSave_Click(object sender, EventArgs e)
        {
            // Cancelling clears FileBox, which btnSendToServer_Click rejects with a warning.
            DialogResult res = openFileDialog1.ShowDialog();
            FileBox.Text = res == DialogResult.OK ? openFileDialog1.FileName : string.Empty;
        }

        /// <summary>
        /// Domain, port, script and file must all be filled in before anything is opened. The
        /// request is then built and sent over one TCP connection in the order connect, header,
        /// body, tail.
        /// </summary>
        private void btnSendToServer_Click(object sender, EventArgs e)
        {
            if (DomainBox.Text == string.Empty || PortBox.Text == string.Empty || ScriptBox.Text == string.Empty)
            {
                MessageBox.Show("На вкладке 'Сервер' не указаны домен, скрипт или порт", "Не полные данные", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            if (FileBox.Text == string.Empty)
            {
                MessageBox.Show("Выберите файл для передачи в базу данных", "Файл не выбран", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            /* --------------------
             *    Открывает файл на чтение
             * --------------------*/
            Fs = new System.IO.FileStream(FileBox.Text, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            long len = Fs.Length; // Длинна в байтах
            // The length put into the header is str2.Length plus the file size. For example, 100
            // characters plus a 2048-byte file gives "2148".
            long blen = str2.Length + len;
            string blenStr = string.Format("{0}", blen);
            // string.Replace substitutes every occurrence of "ZYX" in pattern, not just the first.
            header = pattern.Replace("ZYX", blenStr);
            // Must follow the line above, because CreateHeader reads header.
            CreateHeader();
            System.Windows.Forms.MessageBox.Show(head, "Ошибка", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

            try
            {
                // The order matters: ConnectToServer assigns client and stream, which the three
                // Post methods write to.
                ConnectToServer();
                PostHeader(head);
                PostBody();
                PostTail();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Ошибка обмена с сервером", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            finally
            {
                // The null checks cover a failure before the fields were assigned.
                if (stream != null) stream.Close();
                if (client != null) client.Close();
            }
            /* --------------------
            *    Закрывает файл
            * --------------------*/
            Fs.Close();
        }
        //=============================================
        //	Заполняет заголовок запроса
        //=============================================
        void CreateHeader()
        {
            head = "POST http://" + DomainBox.Text + ScriptBox.Text + " HTTP/1.1\r\n" +
            "Host: \"" + DomainBox.Text + header;
        }
        //=============================================
        //	Соединение с сервером
        //=============================================
        void ConnectToServer()
        {
            // Convert.ToInt32 throws FormatException on a non-numeric port, which the caller's
            // catch shows. The TcpClient constructor connects synchronously and blocks the UI
            // thread.
            client = new TcpClient(DomainBox.Text, Convert.ToInt32(PortBox.Text));
            stream = client.GetStream();
        }
        //=============================================
        //	Отправка шапки запроса
        //=============================================
        void PostHeader(string head)
        {
            byte[] byteHeader;
            // ASCII encoding replaces any non-ASCII character with '?'.
            byteHeader = System.Text.Encoding.ASCII.GetBytes(head);
            stream.Write(byteHeader, 0, byteHeader.Length);
        }
        //=============================================
        //	Отправка тела запроса
        //=============================================
        void PostBody()
        {
            byte[] bytebody = null;
            Int32 count;

            // The file is sent in ceil(length / BufferSize) pieces, and an empty file gives 0
            // reads. With length 2500 and BufferSize 1024, the reads are 1024, 1024 and 452, while
            // partialBuffer goes 2500, 1476, 452.
            Int32 numReads = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(Fs.Length) / Convert.ToDouble(BufferSize))); // Число чтений
            Int32 partialBuffer = (Int32)Fs.Length;

            for (Int32 i = 0; i < numReads; i++)
            {
                if (partialBuffer > BufferSize)
                {
                    count = BufferSize;
                    partialBuffer -= count;
                }
                else
                {
                    count = partialBuffer;
                }
                // A fresh buffer of BufferSize bytes is made on each pass, and only its first
                // count bytes are written to the socket.
                bytebody = new Byte[BufferSize]; // Создаем буфер
                Fs.Read(bytebody, 0, count);
                stream.Write(bytebody, 0, count);
            }
        }
        //=============================================
        //	Отправка конца запроса
        //=============================================
        void PostTail()
        {
            byte[] bytetail;
            // The tail goes out after the whole body, using the same ASCII encoding as the header.
            bytetail = System.Text.Encoding.ASCII.GetBytes(tail);
            stream.Write(bytetail, 0, bytetail.Length);
        }


        #endregion

        #region Получение ответа

        /// <summary>
        /// Each valid line of the FileBox file becomes one DevDefin record copied into body at
        /// offset devindex * sizeof(DevDefin). The third record, for example, lands at 2 *
        /// sizeof(DevDefin). When the method ends, devindex holds the number of records stored.
        /// </summary>
        public unsafe void ReadDevice()
        {
            DialogResult res = DialogResult.OK;

            FileInfo file = new FileInfo(FileBox.Text);
            // OpenText reads as UTF-8, unlike the code page 1251 reader used for interface files.
            StreamReader sr = file.OpenText();
            string line;
            Int32 linecount = 0;
            // devindex is reset so that records start at body[0].
            devindex = 0;
            using (sr)                          // файл закрывается при любом выходе из цикла
            while ((line = sr.ReadLine()) != null)
            {
                linecount++;
                if (line.Length == 0) continue; 	// Пустая строка, пропускаем
                if (line.StartsWith("//")) continue; // Это комментарии - пропускаем
                res = CheckLine(linecount, line);
                if (res == DialogResult.Cancel) return;
                if (res == DialogResult.Ignore) continue;

                // Convert.ToInt16 throws on non-numeric or out-of-range text, and nothing here
                // catches it. The cast to byte keeps the low 8 bits, so 300 becomes 44.
                byte type = ConvertStringToType(split[0]);
                UInt32 id = TextToBCD(split[1]);
                byte vers = (byte)Convert.ToInt16(split[2]);
                UInt16 man = StringToMan(split[3]);

                DevDefin dd; // Собираем
                dd.Man = man;
                dd.Id = id;
                dd.Version = vers;
                dd.Type = type;

                // The fixed block pins body at the record's offset while the struct is copied in.
                // The third argument false means no old content at the target is freed first.
                fixed (byte* p = &body[devindex * sizeof(DevDefin)])
                {
                    IntPtr ptr = (IntPtr)p;
                    Marshal.StructureToPtr(dd, ptr, false);
                }
                devindex++;
            }
            sr.Close();
        }

        /// <summary>
        /// Uses local TcpClient and NetworkStream variables that hide the form fields, so this
        /// exchange does not touch the client and stream used by btnSendToServer_Click. It writes
        /// head and then tail with Encoding.Default.
        /// </summary>
        void SendVal()
        {
            FileInfo file = new FileInfo(FileBox.Text);
            StreamReader sr = file.OpenText();
            TcpClient client = null;
            NetworkStream stream = null;
            try
            {
                client = new TcpClient(DomainBox.Text, int.Parse(PortBox.Text));
                byte[] msg = System.Text.Encoding.Default.GetBytes(head);
                stream = client.GetStream();
                stream.Write(msg, 0, msg.Length);
                /* --------------------
                 *    Отправляет тело запроса
                 * --------------------*/
                msg = System.Text.Encoding.Default.GetBytes(tail);
                stream.Write(msg, 0, msg.Length);
                /* --------------------
                 *    Ожидает данные
                 * --------------------*/
                System.Threading.Thread.Sleep(1000);
                // After a 1-second pause, a single Read takes whatever has arrived, at most 1000
                // bytes. Data arriving later is not read, and readlen is 0 if the server closed
                // the connection.
                int readlen = stream.Read(body, 0, 1000);
                body[readlen] = 0;
                // The reply is decoded as UTF-8 for exactly readlen bytes, although the request
                // was encoded with Encoding.Default.
                CommentBox.Text = System.Text.Encoding.UTF8.GetString(body, 0, readlen);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Ошибка обмена с сервером", MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            finally
            {
                if (stream != null) stream.Close();
                if (client != null) client.Close();
            }
            sr.Close();
        }

        #endregion

        #region Работа ЕхRF - Двойное WMB

        //==========================
        // Перевод ЕхRF в текстовый режим работы
        //==========================
        void ModemToTextMode()
        {
            // Flips DTR instead of setting a fixed level, so two calls restore the previous state.
            bool bPrev = ComPort.DtrEnable;
            ComPort.DtrEnable = !bPrev;
        }
        //==========================
        // Установка канала на модеме ExRF
        //==========================
        void SetComChannel(UInt16 chn)
        {
            // DTR is held high while "RM+CH=n\r" is sent, so channel 5 sends "RM+CH=5\r", and it
            // is dropped afterwards. bCommand and bCmdOK are set before each write, so a reply
            // arriving immediately is not lost. The UI can block for up to 6 seconds, and failure
            // after three tries is not reported.
            if (!ComPort.IsOpen) return;
            ComPort.DtrEnable = true;
            string strchan = string.Format("RM+CH={0}\r", chn);
            int cnt = 3;
            // With cnt starting at 3, the test sees 3, 2 and 1, so there are three attempts, and
            // the loop stops early once bCmdOK is true.
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write(strchan);
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            ComPort.DtrEnable = false;
        }
        //==========================
        // Установка скорости на модеме ExRF
        //==========================
        void SetComBaudRate(UInt16 bdr)
        {
            // Unlike SetComChannel and SetComLenght, this method also returns at once when bExRf
            // is false.
            if (!bExRf) return;
            if (!ComPort.IsOpen) return;
            ComPort.DtrEnable = true;
            string strbdr = string.Format("RM+BDR={0}\r", bdr);
            int cnt = 3;
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write(strbdr);
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            ComPort.DtrEnable = false;
        }
        //==========================
        // Установка длинны пакета на модеме ExRF
        //==========================
        void SetComLenght(UInt16 ln)
        {
            // Same retry scheme as SetComChannel, but with "RM+LEN=n\r".
            if (!ComPort.IsOpen) return;
            ComPort.DtrEnable = true;
            string strlen = string.Format("RM+LEN={0}\r", ln);
            int cnt = 3;
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write(strlen);
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            ComPort.DtrEnable = false;
        }
        //==========================
        // Установка длинны пакета=ВСЕ
        // и канала=5 на модеме ExRF
        //==========================
        void SetComEx1()
        {
            // Two commands are sent, LEN and then CH, each with its own three tries and 2-second
            // waits. DTR is dropped and raised again between them.
            if (!bExRf) return;
            if (!ComPort.IsOpen) return;
            ComPort.DtrEnable = true;
            int cnt = 3;
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write("RM+LEN=0\r");
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            ComPort.DtrEnable = false;
            cnt = 3;
            ComPort.DtrEnable = true;
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write("RM+CH=5\r");
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            ComPort.DtrEnable = false;
        }
        //==========================
        // Установка начальных характеристик канала на модеме ExRF
        //==========================
        void SetComDefault()
        {
            // Sends LEN, BDR and CH in that order, keeping DTR high across all three. A failed
            // command does not stop the next one. btnLoadProg_Click calls this at the end to undo
            // the settings it changed.
            if (!bExRf) return;
            if (!ComPort.IsOpen) return;
            ComPort.DtrEnable = true;
            int cnt = 3;
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write("RM+LEN=64\r");
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            cnt = 3;
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write("RM+BDR=2\r");
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            cnt = 3;
            while (cnt-- != 0)
            {
                bCommand = true;
                bCmdOK = false;
                WaitNKE.Reset();
                ComPort.Write("RM+CH=0\r");
                WaitNKE.WaitOne(2000);
                if (bCmdOK) break;
            }
            ComPort.DtrEnable = false;
        }
        bool RetTrue()
        {
            return true;
        }
        #endregion

        #region Кодирование

        /* Загрузка и кодирование программы */
        private void btnLoadProg_Click(object sender, EventArgs e)
        {
            DialogResult res = openFileDialog1.ShowDialog();
            if (res != DialogResult.OK) return;

            // If SendStartLoad fails, the handler returns before the modem is reconfigured or the
            // file is opened.
            if (!SendStartLoad()) return;
            // Logging is switched off for the transfer. Every path past this point reaches the
            // end, where it is switched back on.
            chkLog.Checked = false;
            if (bExRf)
            {
                // The REG value is "11" when the first channel item is selected and "7" otherwise.
                // The three writes are spaced by 200 ms sleeps instead of waiting for replies as
                // the Set methods do.
                string strchn = LoadChannelBox.SelectedIndex == 0 ? "11" : "7";
                ComPort.DtrEnable = true;
                ComPort.Write(string.Format("RM+REG=10,{0}\r", strchn));
                Thread.Sleep(200);
                ComPort.Write("RM+BDR=7\r");
                Thread.Sleep(200);
                ComPort.Write("RM+LEN=0\r");
                Thread.Sleep(200);
                ComPort.DtrEnable = false;
            }
            FileInfo f = new FileInfo(openFileDialog1.FileName);
            ProgDlg prf = new ProgDlg();
            prf.Fsize = f.Length;
            prf.txtBoxSize.Text = string.Format("{0}", f.Length);
            prf.txtBoxSend.Text = string.Format("{0}", 0);
            int errcnt = 0;
            int sendcnt = 0;
            UInt32 position = 0;
            prf.Fposition = position;
            prf.Show();
            // bCancel is cleared before the worker starts and before the send loop first reads it.
            prf.bCancel = false;
            prf.AsyncWorker.RunWorkerAsync();
            //============================
            UInt32 count = 1000;
            // count starts at 1000 so the first "count < 135" test passes. A read shorter than 135
            // bytes is sent and then ends the loop at the next test. A 300-byte file is sent as
            // 135, 135 and 30. A 270-byte file is sent as 135 and 135, and then the read returns
            // 0.
            using (BinaryReader br = new BinaryReader(System.IO.File.Open(openFileDialog1.FileName, FileMode.Open)))
            {
                while (!prf.bCancel)
                {
                    if (count < 135) break;
                    count = (UInt32)br.Read(prog, 0, 135);
                    if (count == 0) break;

                    // retcount is the packet length that SendRFBuf sends for this chunk.
                    UInt32 retcount = this.CreateStringCmdFromBuf(count, UdCmd.UD_PLLOAD);
                    // The file offset goes into bytes 35 to 38, lowest byte first: offset 270
                    // (0x010E) gives 0x0E, 0x01, 0x00, 0x00. SetPacketCRC runs only after these
                    // bytes are in place.
                    RF_Buff[35] = (byte)(position & 0x000000FF);
                    RF_Buff[36] = (byte)((position & 0x0000FF00) >> 8);
                    RF_Buff[37] = (byte)((position & 0x00FF0000) >> 16);
                    RF_Buff[38] = (byte)((position & 0xFF000000) >> 24);
                    SetPacketCRC();
                    // Allows up to six attempts, with sendcnt running from 0 to 5. DoEvents
                    // processes pending window messages before each attempt. errcnt keeps the
                    // highest attempt index reached so far.
                    for (sendcnt = 0; sendcnt <= 5; sendcnt++)
                    {
                        Application.DoEvents();
                        if (sendcnt > errcnt) errcnt = sendcnt;
                        if (SendRFBuf((int)retcount))
                        { 	// OK
                            // The offset advances only after a successful send, so a retry resends
                            // the same chunk with the same offset.
                            position += count;
                            prf.Fposition = position;
                            prf.txtBoxSend.Text = string.Format("{0}", position);
                            break;
                        }
                    }
                    // sendcnt reaches 6 only when all six attempts failed.
                    if (sendcnt > 5) break; // Не удалось отправить
                }
            }
            bool ret = false;
            prf.Hide();
            // The end command is sent only when every chunk went out and the user did not cancel.
            // Starting from 4, the pre-decrement yields 3, 2 and 1, so UD_PLEND is tried at most
            // three times.
            if (sendcnt <= 5 && !prf.bCancel)
            {
                sendcnt = 4;
                while (--sendcnt != 0)
                {
                    ret = SendCommand(UdCmd.UD_PLEND);
                    if (ret) break;
                }
            }

            // An error is shown when a chunk failed, or when the end command failed without a
            // cancel. A cancel after all chunks were sent leaves ret false and shows only the
            // cancel message.
            if (sendcnt > 5 || (!ret && !prf.bCancel))
                MessageBox.Show("Ошибка передачи программы", "Программирование", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else
            {
                if (prf.bCancel) MessageBox.Show("Программирование прервано пользователем", "Программирование", MessageBoxButtons.OK, MessageBoxIcon.Information);
                if (ret) MessageBox.Show("Программирование эакончено", "Программирование", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            // Restores the modem settings changed above. SetComDefault returns at once when bExRf
            // is false.
            SetComDefault();
            chkLog.Checked = true;
            prf.Dispose();
        }
        #endregion
    }
}
