/*
 * Reads or writes a device's configuration or user area, or one key, through a Worker, and reports
 * every outcome through events rather than exceptions. Each task first asks the control centre for
 * a token with GetCompanyToken, splits it into company id, user and password on Config, and then
 * opens a Worker and checks the device's parameter M against DevId. Reads and writes move data in
 * blocks and report each block, or write progress, through EndReceiveRead or EndReceiveWrite. The
 * shared CancelTokenSource stops the loops between blocks. The dispatcher captured at construction
 * shows lock warnings on its thread.
 */
using System;
using RabbitConfig;
using System.Threading;
using System.Threading.Tasks;
using NorbeRex.SharedResources;
using NorbeRex.SharedResources.Enums;

namespace Configurator.Infrastructure
{
    /// <summary>
    /// Holds state shared by the three tasks: Config credentials and GetM are overwritten by
    /// whichever task runs, and all tasks share one cancellation source.
    /// </summary>
    public class RemoteRabbitConfig : Exception
    {
        /// <summary>
        /// Settings handed to every new Worker; CompanyId, User and Password are replaced from the
        /// token at the start of each task.
        /// </summary>
        public ConfigWorker Config;
        private object _dispatcher;
        /// <summary>
        /// Used as a System.Windows.Threading.Dispatcher by a cast, so assigning any other type
        /// makes that cast throw, and the task then ends through its outer catch as "Error in
        /// MainTask".
        /// </summary>
        public object mainDispatcher
        {
            get
            {
                return _dispatcher;
            }
            set
            {
                _dispatcher = value;
            }
        }
        /// <summary>
        /// Taken from CancelTokenSource once. The loops test it before each block, and the Run
        /// methods pass it to Task.Run, so cancelling before a task starts means it never runs.
        /// </summary>
        private readonly CancellationToken token;
        public readonly CancellationTokenSource CancelTokenSource = new CancellationTokenSource();

        public RemoteRabbitConfig()
        {
            // CurrentDispatcher belongs to the constructing thread, so the instance should be
            // built on the UI thread or mainDispatcher set afterwards.
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            Config = new ConfigWorker();
            token = CancelTokenSource.Token;
        }

        public event EventHandler<GenericEventArgs<string>> EventWorkerException;
        public event EventHandler<GenericEventArgs<string>> EventIncorrectDeviceType;
        public event EventHandler EventErrorCompatibilityVersion;
        public event EventHandler EventErrorCompatibilityParamM;

        /// <summary>
        /// The backing field is invoked with no null check, so subscribe before RunRead; otherwise
        /// the first block throws NullReferenceException, which the outer catch reports.
        /// </summary>
        public event EventHandler<RemoteConfigurationArgs> EndReceiveRead
        {
            add => _endReceiveRead += value;
            remove => _endReceiveRead -= value;
        }

        public event EventHandler<RemoteConfigurationArgs> EndReceiveWrite
        {
            add => _endReceiveWrite += value;
            remove => _endReceiveWrite -= value;
        }

        /// <summary>
        /// Byte count of the area to read. When both sizes are positive ReadCnfgSize wins and
        /// selects the configuration area; otherwise ReadKeysSize selects the users area.
        /// </summary>
        public int ReadCnfgSize { set; get; }
        public int ReadKeysSize { set; get; }
        private EventHandler<RemoteConfigurationArgs> _endReceiveRead;
        private EventHandler<RemoteConfigurationArgs> _endReceiveWrite;

        public ResponseM GetM;
        /// <summary>
        /// Expected device type; a different AppId in parameter M ends every task with
        /// EventIncorrectDeviceType.
        /// </summary>
        public DeviceType DevId { set; get; }
        /// <summary>
        /// Connects to the control centre, sends "GetToken" and strips the "Configurator:TOKEN|"
        /// prefix. It then parses the rest as hex pairs (for example "0AFF" gives bytes 0x0A,
        /// 0xFF), decrypts them with AES128CryptService and removes NUL characters. Any failure,
        /// including odd-length hex where the last Substring(i, 2) throws, raises
        /// EventWorkerException with the host and returns the literal "error".
        /// </summary>
        private string GetCompanyToken()
        {
            string hostIp = "";
            try
            {
                RemoteConfigurationSocket client = new RemoteConfigurationSocket();
                hostIp = Configurator.Properties.Settings.Default.RemoteConfigurationComputer;
                client.Connect(hostIp, Configurator.Properties.Settings.Default.ControlCenterPort);
                byte[] data = System.Text.Encoding.ASCII.GetBytes("GetToken");
                client.Send(data);
                byte[] buffer2 = client.Receive();
                string dataTk = System.Text.Encoding.ASCII.GetString(buffer2);
                dataTk = dataTk.Replace("Configurator:TOKEN|", "");
                NorbeRex.CommonLib.Services.AES128CryptService aes = new NorbeRex.CommonLib.Services.AES128CryptService();
                int NumberChars = dataTk.Length;
                byte[] bytes = new byte[NumberChars / 2];
                for (int i = 0; i < NumberChars; i += 2)
                    bytes[i / 2] = Convert.ToByte(dataTk.Substring(i, 2), 16);
                string stData = System.Text.Encoding.ASCII.GetString(aes.DecryptBytes(bytes)).Replace("\0", "");
                return stData;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message, "GetToken");
                EventWorkerException?.Invoke(this, new GenericEventArgs<string>("GetToken: \n\r" + hostIp + "\n\r" + e.Message));
                return "error";
            }

        }
        /// <summary>
        /// Reads cnfgSize bytes from address 0 in blocks of up to 1024 bytes and emits each block
        /// as a packet with a 9-byte header. Parameter M is checked before the first block. Two
        /// consecutive timeouts, device or worker errors, failed checks or cancellation end the
        /// loop.
        /// </summary>
        public async Task TaskConfigRead()
        {
            try
            {
                string rtrn = GetCompanyToken();
                if (rtrn == "error")
                    goto GB_Exit;

                // The token must split into at least three ';' fields; fewer throw
                // IndexOutOfRangeException, which the outer catch reports.
                string[] res = rtrn.Split(';');
                Config.CompanyId = res[0];
                Config.User = res[1];
                Config.Password = res[2];

                int cntTimeout = 0;
                int xAddr = 0;
                int xSize = 1024;
                int cnfgSize = 0;
                byte[] readBuf = null;
                // For example, ReadCnfgSize 0 and ReadKeysSize 300 give cnfgSize 300 and xSize
                // Math.Min(1024, 300) = 300, so the area arrives as one block.
                if (ReadCnfgSize > 0)                   
                {
                    cnfgSize = ReadCnfgSize;
                }
                else if(ReadKeysSize > 0)
                {
                    cnfgSize = ReadKeysSize;
                }
                // When both sizes are zero, xSize becomes 0 and the cnfgSize == 0 test inside the
                // loop aborts before any device call.
                xSize = Math.Min(xSize, cnfgSize);

                // The using block disposes the Worker on every exit, including the goto jumps out
                // of the loop.
                using (Worker worker = new Worker(Config))
                {
                    // Cancellation is seen only between blocks; a Worker call already awaited is
                    // not interrupted by it.
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            if(cnfgSize == 0)
                            {
                                EventWorkerException?.Invoke(this, new GenericEventArgs<string>("<!@#$%>Какой то мутняк!!!"));
                                goto GB_Exit;
                            }
                            // Runs only on the first attempt at address 0. After a timeout there,
                            // cntTimeout is 1, so the retry goes straight to the read without
                            // asking for M again.
                            if (xAddr == 0 && cntTimeout == 0) // get param M
                            {
                                GetM = await worker.CmdMAsync();
                                await Task.Delay(100);
                                // A null response skips all the checks below, and reading
                                // proceeds.
                                if (GetM != null)
                                {
                                    // AppId, AppVer and ConfComp must be decimal integers;
                                    // otherwise Int32.Parse throws FormatException, which lands in
                                    // the outer catch.
                                    var id = (DeviceType)Int32.Parse(GetM.AppId);
                                    if (DevId != id)
                                    {
                                        EventIncorrectDeviceType?.Invoke(this, new GenericEventArgs<string>("IncorrectDeviceType"));
                                        goto GB_Exit;
                                    }

                                    var ver = Int32.Parse(GetM.AppVer);
                                    var cmp = Int32.Parse(GetM.ConfComp);
                                    System.Diagnostics.Debug.Print(string.Format("rM[Id:{0}][AppVer:{1}][Comp:{2}]", id, ver, cmp));
                                    NorbeRex.CommonLib.Utils.ConfigCapatibility cnfgCompatibility = new NorbeRex.CommonLib.Utils.ConfigCapatibility();
                                    int compatibility;
                                    // The device's ConfComp may not exceed the table value for
                                    // DevId, and for ПАРУС_БЕЛ it must match exactly. With a table
                                    // value of 5, cmp 6 raises EventErrorCompatibilityParamM,
                                    // while cmp 4 aborts only for ПАРУС_БЕЛ, through
                                    // EventErrorCompatibilityVersion with the string
                                    // "CompatibilityM" as sender.
                                    if (cnfgCompatibility.GetCapatibility(DevId, out compatibility))
                                    {
                                        if (cmp > compatibility)
                                        {
                                            EventErrorCompatibilityParamM?.Invoke(this, null);
                                            goto GB_Exit;
                                        }

                                        if (DevId == DeviceType.ПАРУС_БЕЛ)
                                            if (cmp < compatibility)
                                            {
                                                EventErrorCompatibilityVersion?.Invoke("CompatibilityM", null);
                                                goto GB_Exit;
                                            }
                                    }

                                    // Minimum firmware versions: RabbitMx5 needs AppVer of at
                                    // least 1 and ПАРУС_БЕЛ at least 10, so a ПАРУС_БЕЛ reporting
                                    // 9 aborts. Other device types skip this check.
                                    if ((DevId == DeviceType.ПАРУС_БЕЛ || DevId == DeviceType.RabbitMx5))
                                    {
                                        bool flgShow = false;
                                        if (DevId == DeviceType.RabbitMx5 && ver < 1)
                                            flgShow = true;
                                        if (DevId == DeviceType.ПАРУС_БЕЛ && ver < 10)
                                            flgShow = true;
                                        if (flgShow)
                                        {
                                            EventErrorCompatibilityVersion?.Invoke(this, null);
                                            goto GB_Exit;
                                        }
                                    }

                                    // A lock does not stop the transfer. The dialog is shown
                                    // through Dispatcher.Invoke, which blocks this task until the
                                    // dialog returns, and the read then continues. "blocked"
                                    // selects the PcnBanned text.
                                    if (GetM.Lock == "on" || GetM.Lock == "blocked")
                                    {
                                        System.Diagnostics.Debug.Print("GetM.Lock:{0}", GetM.Lock);

                                        string lockMsg = GetM.Lock == "blocked" ? Languages.Language.PcnBanned : Languages.Language.PcnLocked;
                                        Action action = () =>
                                        {
                                            var dlgError = new View.MyMessageBox(
                                                lockMsg,
                                                Languages.Language.Warning,
                                                System.Windows.MessageBoxButton.OK, GetM.Lock == "on" ? 1 : 0, 0d);
                                            dlgError.ShowDialog();
                                            dlgError.Close();
                                        };
                                        ((System.Windows.Threading.Dispatcher)mainDispatcher).Invoke(System.Windows.Threading.DispatcherPriority.Normal, action);
                                    }
                                }
                            }

                            // Chooses the area for each block with the same precedence used for
                            // cnfgSize.
                            if(ReadCnfgSize > 0)
                                readBuf = await worker.ReadConfigAsync(xAddr, xSize);
                            else
                                readBuf = await worker.ReadUsersAsync(xAddr, xSize);

                            // A successful read resets the counter, so only two timeouts in a row
                            // abort.
                            cntTimeout = 0;

                            // Packet layout: byte 0 is the area tag (0x01 configuration, 0x03
                            // users), bytes 1–4 are xAddr and bytes 5–8 are xSize in
                            // BitConverter's machine byte order, followed by the data. For
                            // example, xAddr 1024 and xSize 300 give 00 04 00 00 and 2C 01 00 00
                            // on a little-endian machine.
                            var bufAddrSizeData = new byte[readBuf.Length + 9];
                            byte[] tmpA = BitConverter.GetBytes(xAddr);
                            byte[] tmpS = BitConverter.GetBytes(xSize);
                            System.Buffer.BlockCopy(tmpA, 0, bufAddrSizeData, 1, 4);
                            System.Buffer.BlockCopy(tmpS, 0, bufAddrSizeData, 5, 4);
                            System.Buffer.BlockCopy(readBuf, 0, bufAddrSizeData, 9, readBuf.Length);

                            if (ReadCnfgSize > 0)
                            {
                                bufAddrSizeData[0] = 0x01;
                            }
                            else if (ReadKeysSize > 0)
                            {
                                bufAddrSizeData[0] = 0x03;
                            }

                            // Called synchronously on this task's thread, not on the dispatcher,
                            // so subscribers receive the blocks in address order.
                            _endReceiveRead.Invoke(this, new RemoteConfigurationArgs(bufAddrSizeData));

                            await Task.Delay(100);

                            // Worked case with cnfgSize 2500: blocks (0, 1024) and (1024, 1024)
                            // are read; then xAddr is 2048 and 2048 + 1024 > 2500 trims xSize to
                            // 452; after that block 2048 + 452 >= 2500 ends the read.
                            if (xAddr + xSize >= cnfgSize)
                            {
                                System.Diagnostics.Debug.Print("1>>> return[{0}][{1}]", xAddr + xSize, cnfgSize);

                                goto GB_Exit;
                            }

                            xAddr += xSize;
                            System.Diagnostics.Debug.Print("return[{0}][{1}]", xAddr + xSize, cnfgSize);

                            if (xAddr + xSize > cnfgSize)
                            {
                                xSize = cnfgSize - xAddr;
                                System.Diagnostics.Debug.Print("2>>> [{0}][{1}]", xAddr + xSize, cnfgSize);
                            }
                        }
                        catch (TimeoutException e)
                        {
                            // xAddr is not advanced here, so the first timeout retries the same
                            // block and the second consecutive one aborts.
                            System.Diagnostics.Debug.Print("---> TimeoutRd:[{0}]" + e.Message, cntTimeout);
                            cntTimeout++;
                            if (cntTimeout > 1)
                            {
                                EventWorkerException?.Invoke(this, new GenericEventArgs<string>("TimeoutRd: " + e.Message));
                                goto GB_Exit;
                            }
                        }
                        catch (DeviceException e)
                        {
                            // Device and worker errors abort at once, without a retry.
                            Console.WriteLine(e.Message, "DeviceError");
                            EventWorkerException?.Invoke(this, new GenericEventArgs<string>("DeviceError: " + e.Message));
                            goto GB_Exit;
                        }
                        catch (WorkerException e)
                        {
                            Console.WriteLine(e.Message, "WorkerError");
                            EventWorkerException?.Invoke(this, new GenericEventArgs<string>("WorkerError: " + e.Message));
                            goto GB_Exit;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancel in host window
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message, "Error in MainTask");
                EventWorkerException?.Invoke(this, new GenericEventArgs<string>("Error in MainTask: " + e.Message));
            }

            // Every abort jumps here and the method returns normally, so an awaiting caller sees
            // no exception and must rely on the events.
            GB_Exit:

            ;
        }

        /// <summary>
        /// 0 writes the configuration area; any other value writes the users area.
        /// </summary>
        public byte WriteType { get; set; }
        /// <summary>
        /// Uses the same token and parameter M steps as the read, then writes cnfgBuf in blocks of
        /// up to 512 bytes. After each block except the last, EndReceiveWrite receives the
        /// percentage done as BitConverter double bytes; after the last it receives 200.0. An empty
        /// buffer gives one zero-length write followed by 200.0.
        /// </summary>
        public async Task TaskConfigWrite(byte[] cnfgBuf)
        {
            try
            {
                string rtrn = GetCompanyToken();
                if (rtrn == "error")
                    goto GB_Exit;

                string[] res = rtrn.Split(';');
                Config.CompanyId = res[0];
                Config.User = res[1];
                Config.Password = res[2];

                int cntTimeout = 0;
                int xAddr = 0;
                int xSize = Math.Min(512, cnfgBuf.Length);
                byte[] bufWr = cnfgBuf;
                // Reused for every block; for a shorter final block only the first xSize bytes are
                // refreshed, and xSize is passed alongside to the worker.
                byte[] tmp = new byte[xSize];
                using (Worker worker = new Worker(Config))
                {
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                                // Same first-attempt-only checks as the read; here too a lock only
                                // shows the dialog, and writing continues.
                                if (xAddr == 0 && cntTimeout == 0) // get param M
                                {
                                    GetM = await worker.CmdMAsync();
                                    await Task.Delay(100);
                                    if (GetM != null)
                                    {
                                        var id = (DeviceType)Int32.Parse(GetM.AppId);
                                        if (DevId != id)
                                        {
                                            EventIncorrectDeviceType?.Invoke(this, new GenericEventArgs<string>("IncorrectDeviceType"));
                                            goto GB_Exit;
                                        }

                                        var ver = Int32.Parse(GetM.AppVer);
                                        var cmp = Int32.Parse(GetM.ConfComp);
                                        System.Diagnostics.Debug.Print(string.Format("wM[Id:{0}][AppVer:{1}][Comp:{2}]", id, ver, cmp));
                                        NorbeRex.CommonLib.Utils.ConfigCapatibility cnfgCompatibility = new NorbeRex.CommonLib.Utils.ConfigCapatibility();
                                        int compatibility;
                                        if (cnfgCompatibility.GetCapatibility(DevId, out compatibility))
                                        {
                                            if (cmp > compatibility)
                                            {
                                                EventErrorCompatibilityParamM?.Invoke(this, null);
                                                goto GB_Exit;
                                            }

                                            if (DevId == DeviceType.ПАРУС_БЕЛ)
                                                if (cmp < compatibility)
                                                {
                                                    EventErrorCompatibilityVersion?.Invoke("CompatibilityM", null);
                                                    goto GB_Exit;
                                                }
                                        }

                                        if ((DevId == DeviceType.ПАРУС_БЕЛ || DevId == DeviceType.RabbitMx5))
                                        {
                                            bool flgShow = false;
                                            if (DevId == DeviceType.RabbitMx5 && ver < 1)
                                                flgShow = true;
                                            if (DevId == DeviceType.ПАРУС_БЕЛ && ver < 10)
                                                flgShow = true;
                                            if (flgShow)
                                            {
                                                EventErrorCompatibilityVersion?.Invoke(this, null);
                                                goto GB_Exit;
                                            }
                                        }

                                        if (GetM.Lock == "on" || GetM.Lock == "blocked")
                                        {
                                            System.Diagnostics.Debug.Print("GetM.Lock:{0}", GetM.Lock);

                                            string lockMsg = GetM.Lock == "blocked" ? Languages.Language.PcnBanned : Languages.Language.PcnLocked;
                                            Action action = () =>
                                        {
                                            var dlgError = new View.MyMessageBox(
                                                lockMsg,
                                                Languages.Language.Warning,
                                                System.Windows.MessageBoxButton.OK, GetM.Lock == "on" ? 1 : 0, 0d);
                                                dlgError.ShowDialog();
                                        };
                                            ((System.Windows.Threading.Dispatcher)mainDispatcher).Invoke(System.Windows.Threading.DispatcherPriority.Normal, action);
                                        }
                                    }
                                }


                            Array.Copy(bufWr, xAddr, tmp, 0, xSize);

                            if (WriteType == 0)
                                await worker.WriteConfigAsync(xAddr, xSize, tmp);
                            else
                                await worker.WriteUsersAsync(xAddr, xSize, tmp);
                            cntTimeout = 0;

                            System.Diagnostics.Debug.Print("wr[{0}][{1}]", xAddr, xSize);

                            // Worked case with 1200 bytes: writes at 0 and 512 report 42.67 and
                            // 85.33; xSize is then trimmed to 176, and the write at 1024 reaches
                            // 1200 and sends 200.0.
                            if (xAddr + xSize >= cnfgBuf.Length)
                            {
                                System.Diagnostics.Debug.Print("return[{0}][{1}]", xAddr + xSize, cnfgBuf.Length);
                                // 200.0 marks completion and cannot be confused with progress,
                                // because progress is sent only while xAddr + xSize is below the
                                // length, and so stays under 100.
                                _endReceiveWrite.Invoke(this, new RemoteConfigurationArgs(BitConverter.GetBytes(200d)));
                                goto GB_Exit;
                            }

                            double _deltaStep = 100.0 * ((xAddr + xSize) / (cnfgBuf.Length * 1.0));
                            byte[] byteArray = BitConverter.GetBytes(_deltaStep);
                            _endReceiveWrite.Invoke(this, new RemoteConfigurationArgs(byteArray));
                            xAddr += xSize;
                            if (xAddr + xSize > cnfgBuf.Length)
                            {
                                xSize = cnfgBuf.Length - xAddr;
                            }
                            await Task.Delay(100);
                        }
                        catch (TimeoutException e)
                        {
                            // As in the read, the same block is retried once before the task
                            // aborts.
                            System.Diagnostics.Debug.Print("---> TimeoutWr:[{0}]" + e.Message, cntTimeout);
                            cntTimeout++;
                            if (cntTimeout > 1)
                            {
                                EventWorkerException?.Invoke(this, new GenericEventArgs<string>("TimeoutWr: " + e.Message));
                                goto GB_Exit;
                            }
                        }
                        catch (DeviceException e)
                        {
                            Console.WriteLine(e.Message, "DeviceError: " + e.Message);
                            EventWorkerException?.Invoke(this, new GenericEventArgs<string>("DeviceError: " + e.Message));
                            goto GB_Exit;
                        }
                        catch (WorkerException e)
                        {
                            Console.WriteLine(e.Message, "WorkerError");
                            EventWorkerException?.Invoke(this, new GenericEventArgs<string>("WorkerError: " + e.Message));
                            goto GB_Exit;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancel in host window
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message, "Error in MainTask");
                EventWorkerException?.Invoke(this, new GenericEventArgs<string>("Error in MainTask: " + e.Message));
            }

            GB_Exit:
            ;
        }

        /// <summary>
        /// The backing field is invoked without a null check, so subscribe before RunReadKey.
        /// </summary>
        public event EventHandler<RemoteConfigurationArgs> EndReceiveRKey
        {
            add => _endReceiveRKey += value;
            remove => _endReceiveRKey -= value;
        }
        private EventHandler<RemoteConfigurationArgs> _endReceiveRKey;
        /// <summary>
        /// One-shot key read: token, a device type check from parameter M (no version,
        /// compatibility or lock checks), then ReadKeyAsync and EndReceiveRKey with the returned
        /// string. Every path inside the loop jumps to GB_Exit, so it runs at most once, and a
        /// timeout aborts with no retry.
        /// </summary>
        public async Task TaskReadKey(int num, string type)
        {
            try
            {
                string rtrn = GetCompanyToken();
                if (rtrn == "error")
                    goto GB_Exit;

                string[] res = rtrn.Split(';');
                Config.CompanyId = res[0];
                Config.User = res[1];
                Config.Password = res[2];

                using (Worker worker = new Worker(Config))
                {
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {

                            GetM = await worker.CmdMAsync();
                            await Task.Delay(100);
                            if (GetM != null)
                            {
                                var id = (DeviceType)Int32.Parse(GetM.AppId);
                                if (DevId != id)
                                {
                                    EventIncorrectDeviceType?.Invoke(this, new GenericEventArgs<string>("IncorrectDeviceType"));
                                    goto GB_Exit;
                                }

                            }

                            string _key = await worker.ReadKeyAsync(num, type);

                            _endReceiveRKey.Invoke(this, new RemoteConfigurationArgs(_key));

                            goto GB_Exit;
                        }
                        catch (TimeoutException e)
                        {
                            EventWorkerException?.Invoke(this, new GenericEventArgs<string>("TimeoutWrKeys: " + e.Message));
                            goto GB_Exit;
                        }
                        catch (DeviceException e)
                        {
                            Console.WriteLine(e.Message, "DeviceError");
                            EventWorkerException?.Invoke(this, new GenericEventArgs<string>("DeviceError: " + e.Message));
                            goto GB_Exit;
                        }
                        catch (WorkerException e)
                        {
                            Console.WriteLine(e.Message, "WorkerError");
                            EventWorkerException?.Invoke(this, new GenericEventArgs<string>("WorkerError: " + e.Message));
                            goto GB_Exit;
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancel in host window
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message, "Error in MainTask");
                EventWorkerException?.Invoke(this, new GenericEventArgs<string>("Error in MainTask: " + e.Message));
            }

        GB_Exit:
            
            ;
        }

        /// <summary>
        /// The async lambda overload of Task.Run returns a Task that completes with the inner task.
        /// The token affects only whether the work starts.
        /// </summary>
        public Task RunRead() => Task.Run(TaskConfigRead, token);

        public Task RunWrite(byte[] cnfgBuf) => Task.Run(() => TaskConfigWrite(cnfgBuf), token);

        public Task RunReadKey(int num, string type) => Task.Run(() => TaskReadKey(num, type), token);
    }
}
