/*
 * Reads raw parameter bytes from a scanner board or a sending card through an LCT server proxy and
 * returns them as a hex dump string, or as a string starting with "Error:" on failure. Each public
 * reader parses hex address and length text and splits the address into two 16-bit words. It then
 * builds a read request whose completion callback formats the bytes, logs the outcome and signals
 * an AutoResetEvent. The calling thread sends the request and blocks up to 2000 ms on that event,
 * then returns whatever the shared result string holds. IsTimeout decides whether a completed
 * request counts as failed.
 */
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.Message.Client;
using Nova.Message.Common;
using System;
using System.Threading;

namespace PingBossMain.SyncCard
{
    /// <summary>
    /// Mars 数据读取 公共方法
    /// </summary>
    public class MarsDataReaderHelper
    {
        #region Mars方法

        /// <summary>
        /// 读取扫描板 参数
        /// </summary>
        /// <param name="ServerProxy"> LCT服务代理</param>
        /// <param name="protName"> 报文名称 </param>
        /// <param name="dataAddr"> 数据地址</param>
        /// <param name="dataLen"> 数据长度</param>
        /// <param name="senderIndex"> 发送卡索引</param>
        /// <param name="port"> 接收端口</param>
        /// <param name="scanerIndex"> 扫描板索引</param>
        /// <param name="optDesc"> 操作描述</param>
        /// <returns>获取结果 错误 返回"Error:错误信息"</returns>
        static public string ReadScanerPara(ILCTServerBaseProxy ServerProxy, string protName, string dataAddr, string dataLen, int senderIndex, int port, int scanerIndex, string optDesc)
        {
            int iAddr = 0; int iLen = 0;
            // Captured by the callback closure and written on the callback's thread; it is read
            // only after the wait, so it is still "" if no callback arrives within 2000 ms.
            string resultStr = "";//返回数据

            //字符转数据 地址，长度
            try
            {
                // Only empty strings are rejected here; a null dataAddr or dataLen reaches
                // Convert.ToInt32, which returns 0 for null.
                if (dataAddr == "" || dataLen == "" || protName == "")
                {
                    return "Error:参数不能为空";
                }

                // Both values are hex text, with or without a "0x" prefix: "1A" gives 26,
                // "0x10020" gives 65568. Bad digits or values beyond Int32 throw into the catch
                // below.
                iAddr = Convert.ToInt32(dataAddr, 16);
                iLen = Convert.ToInt32(dataLen, 16);
            }
            catch (Exception ex)
            {
                // The whole exception text, stack trace included, is appended to the error string.
                return "Error:地址或长度" + ex.ToString();
            }

            // The 32-bit address goes into the request as two words: 0x00012340 gives high 0x0001
            // and low 0x2340.
            ushort dataAddrHighWord = (ushort)(iAddr >> 16);
            ushort dataAddrLowWord = (ushort)(iAddr);
            bool reqRes = false;
            // Starts unsignalled, so WaitOne below blocks until the callback calls Set or the wait
            // expires.
            AutoResetEvent locker = new AutoResetEvent(false);
            // Targets sender card senderIndex, port and scanner scanerIndex, reading iLen bytes.
            // The 1000 passed as the request timeout is below the 2000 ms the caller waits.
            PackageRequestReadData request = new PackageRequestReadData(
               protName,
               (byte)254,
               (byte)senderIndex, (byte)1,
               (byte)port,
               (ushort)scanerIndex,
               (ushort)dataAddrHighWord,
               (ushort)dataAddrLowWord,
               (byte)0,
               1000,//超时时间                
               "ReadTest",
               default(Nova.IO.Port.CommResults),
               iLen,
               null,
               (s, e) =>
               {
                   // Success means IsTimeout found no error in the pack result, comm result or ack
                   // code.
                   reqRes = !IsTimeout(e);
                   if (reqRes) //回调成功
                   {
                       // A direct cast throws InvalidCastException if the request is of another
                       // type; only a null request reaches the else branch.
                       PackageRequestReadData evt = (PackageRequestReadData)e.Request;
                       if (evt != null)
                       {
                           byte[] result = evt.Data;
                           int len = evt.DataLength;
                           if (result == null || len <= 0)
                           {
                               // resultStr is still "" here, so the two lines yield
                               // "Error:请求执行返回数据为空;".
                               resultStr += string.Format("请求执行返回数据为空;");
                               resultStr = "Error:" + resultStr;
                               SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4}-{5}-{6}",
                                                        optDesc, protName, dataAddr, dataLen, senderIndex, port, scanerIndex));
                               // Returning here skips locker.Set(), so the caller waits the full
                               // 2000 ms and then returns the error string set above.
                               return;
                           }
                           string strData = "";
                           //解析数据
                           for (int i = 0; i < len; i++)
                           {
                               // Breaks the dump every 16 bytes. For example, 20 bytes give 16
                               // pairs, "\r\n", then 4 pairs. Each full line keeps a trailing
                               // space before the break, because TrimEnd only strips the end of
                               // the whole string.
                               if (i != 0 && i % 16 == 0)
                               {
                                   strData += "\r\n";
                               }
                               strData += result[i].ToString("X2") + " ";
                           }
                           resultStr = strData.TrimEnd(' ');
                           SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4}-{5}-{6},resultStr={7}",
                                                        optDesc, protName, dataAddr, dataLen, senderIndex, port, scanerIndex, resultStr));
                       }
                       else
                       {
                           resultStr = "Error:" + string.Format("请求执行返回转换异常;");
                           SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4}-{5}-{6},resultStr={7}",
                                                                optDesc, protName, dataAddr, dataLen, senderIndex, port, scanerIndex, resultStr));
                       }
                   }
                   else
                   {
                       resultStr = "Error:读取参数失败";
                       SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4}-{5}-{6},resultStr={7}-[IsTimeout 超时]",
                                                       optDesc, protName, dataAddr, dataLen, senderIndex, port, scanerIndex, resultStr));
                   }
                   // Releases the caller blocked in WaitOne; only the paths that reach this line
                   // release it early.
                   locker.Set();
               });
            ServerProxy.SendRequestReadData(request);
            // The WaitOne result is ignored. After a timeout, the method returns resultStr as it
            // stands, which is "" if the callback has not yet written it.
            locker.WaitOne(2000);
            return resultStr;
        }

        /// <summary>
        /// 读取发送卡 参数
        /// </summary>
        /// <param name="ServerProxy"> LCT服务代理</param>
        /// <param name="protName"> 报文名称 </param>
        /// <param name="dataAddr"> 数据地址</param>
        /// <param name="dataLen"> 数据长度</param>
        /// <param name="senderIndex"> 发送卡索引</param>
        /// <param name="optDesc"> 操作描述</param>
        /// <returns>获取结果 错误 返回"Error:错误信息"</returns>
        static public string ReadSenderPara(ILCTServerBaseProxy ServerProxy, string protName, string dataAddr, string dataLen,
                     int senderIndex, string optDesc)
        {

            // Same flow as ReadScanerPara. The request addresses the sending card itself, so port
            // and scanner index are sent as 0, and the fourth constructor argument is 0 instead of
            // 1.
            int iAddr = 0; int iLen = 0;

            string resultStr = "";//返回数据
            //字符转数据 地址，长度
            try
            {
                if (dataAddr == "" || dataLen == "" || protName == "")
                {
                    // Unlike ReadScanerPara, the error is stored in resultStr before returning;
                    // the returned text is the same.
                    resultStr = "Error:参数不能为空";
                    return resultStr;
                }

                iAddr = Convert.ToInt32(dataAddr, 16);
                iLen = Convert.ToInt32(dataLen, 16);
            }
            catch (Exception ex)
            {
                resultStr = "Error:地址或长度" + ex.ToString();
                return resultStr;
            }

            ushort dataAddrHighWord = (ushort)(iAddr >> 16);
            ushort dataAddrLowWord = (ushort)(iAddr);

            bool reqRes = false;
            AutoResetEvent locker = new AutoResetEvent(false);
            // Read of iLen bytes at the split address on sender card senderIndex.
            PackageRequestReadData request = new PackageRequestReadData(
               protName,
               (byte)254,
               (byte)senderIndex,
               (byte)0,
               (byte)0,
               (ushort)0,
               (ushort)dataAddrHighWord,
               (ushort)dataAddrLowWord,
               (byte)0,
               1000,//超时时间                
               "ReadSenderParas",
               default(Nova.IO.Port.CommResults),
               iLen,
               null,
               (s, e) =>
               {
                   reqRes = !IsTimeout(e);
                   if (reqRes) //回调成功
                   {
                       PackageRequestReadData evt = (PackageRequestReadData)e.Request;
                       if (evt != null)
                       {
                           byte[] result = evt.Data;
                           int len = evt.DataLength;
                           if (result == null || len <= 0)
                           {
                               // resultStr is still "" here, giving "Error:请求执行返回数据为空;".
                               resultStr += string.Format("请求执行返回数据为空;");
                               resultStr = "Error:" + resultStr;
                               SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4},resultStr={5}",
                                                            optDesc, protName, dataAddr, dataLen, senderIndex, resultStr));
                               // As in ReadScanerPara, this path does not signal locker, so the
                               // caller waits out the full 2000 ms.
                               return;
                           }
                           string strData = "";
                           //解析数据

                           for (int i = 0; i < len; i++)
                           {
                               // Same 16-bytes-per-line hex layout as the scanner dump.
                               if (i != 0 && i % 16 == 0)
                               {
                                   strData += "\r\n";
                               }
                               strData += result[i].ToString("X2") + " ";
                           }
                           resultStr = strData.TrimEnd(' ');
                           SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4},resultStr={5}",
                                                        optDesc, protName, dataAddr, dataLen, senderIndex, resultStr));
                       }
                       else
                       {
                           resultStr = "Error:" + string.Format("请求执行返回转换异常;");
                           SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4},resultStr={5}",
                                                            optDesc, protName, dataAddr, dataLen, senderIndex, resultStr));
                       }
                   }
                   else
                   {
                       resultStr = "Error:读取参数失败";
                       SystemLogCtrl.Info(string.Format("[{0}],protName={1},dataAddr={2},dataLen={3},senderIndex={4},resultStr={5}-[IsTimeout 超时]",
                                                        optDesc, protName, dataAddr, dataLen, senderIndex, resultStr));
                   }
                   locker.Set();
               });
            ServerProxy.SendRequestReadData(request);
            // The caller gets "" if neither the callback nor the error paths have written
            // resultStr before the 2000 ms wait ends.
            locker.WaitOne(2000);

            return resultStr;
        }


        /// <summary>
        /// 判断是否超时
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        static private bool IsTimeout(Nova.Message.Common.CompletePackageRequestEventArgs e)
        {
            // True for any failed completion, not only a timeout: a non-default pack result, a
            // comm result other than TX_OK, or a nonzero ack code. Any one of them makes the
            // readers report "Error:读取参数失败".
            bool b_ret = false;
            if ((e.Request.PackResult != default(PackageResults)) ||
                (e.Request.CommResult != Nova.IO.Port.CommResults.TX_OK) || (e.Request.AckCode != 0))
            {
                b_ret = true;
            }

            return b_ret;
        }
        #endregion
    }

}
