/*
 * Runs one named check scene against a device and returns the collected answers as a JSON string.
 * Start loads the scene list from AsyncCard\TCardOnlineCheck.json and picks the scene whose code
 * matches checkType. It then runs Executer on a task and waits up to 20 seconds for it. Executer
 * sends the scene's commands one at a time through the device's request queue, blocking until the
 * success or error callback signals. Both callbacks add one result item and call Storage, which
 * serializes the whole result into sendCloudData once every command has an item. Some answers feed
 * later commands through instance fields, so command order in the JSON matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Novc.Platform.DAL.Player.Access.Model;
using Nova.LCT.GigabitSystem.Log;
using Novc.Platform.DAL.Player.Access.Session;
using Novc.Public.Net.Tcp;
using Nova.LCT.GigabitSystem.SystemConfig;
using Newtonsoft.Json.Linq;
using Nova.LCT.GigabitSystem.UI;
using System.Threading;
using Novc.Platform.DAL.Player.Access;
using PingBossMain.OnLineCheck;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.CloudServerManager;
using System.Net;

namespace PingBossMain.AsyncCard
{
    /// <summary>
    /// Start does not reset the fields, so the resolution, region info and sendCloudData carry over
    /// between runs on the same instance.
    /// </summary>
    public class AsyncDataCollector
    {

        /// <summary>
        /// Item code of the command now in flight. The loop sets it before queueing, and the
        /// callbacks and Handling read it. This works because only one request is outstanding at a
        /// time.
        /// </summary>
        private string commonResultItemCode = "";
        private string snCode = "";
        /// <summary>
        /// Width and height for the screenshot request. It stays 256 x 256 until a 10001-0011
        /// answer replaces it.
        /// </summary>
        private string[] resolutionRatio = new string[] { "256", "256" };
        private int applicationType;
        private bool online;
        /// <summary>
        /// Final payload. It stays as it was until Storage sees one result item per command.
        /// </summary>
        private string sendCloudData = "";
        /// <summary>
        /// Set from a 0000-9999 answer and sent as the request data of 10001-0022 and 10005-0004.
        /// It is null if no such answer came first.
        /// </summary>
        private ReceiveCardRegionInfo3375 receiveCardRegionInfo3375;

        public string Start(string sn, string checkType, int _applicationType, bool _online)
        {
            snCode = sn;
            applicationType = _applicationType;
            online = _online;
            string filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"AsyncCard\TCardOnlineCheck.json");
            string checkContent = File.ReadAllText(filePath);
            List<SceneData> scenes = JsonConvert.DeserializeObject<List<SceneData>>(checkContent);
            // First throws InvalidOperationException when no scene has the requested code.
            var scene = scenes.First(t => t.Code == checkType);
            // Wait returns after 20,000 ms without stopping Executer. The method then returns
            // sendCloudData as it stands, which is empty on a fresh instance if Storage has not
            // completed.
            Task.Factory.StartNew(() => { Executer(scene);}).Wait(20000);//20s
            return sendCloudData;
        }

        private void Executer(SceneData scene)
        {
            // Each Set releases one WaitOne, which pairs every answer with the wait for its
            // command. If a callback fires before WaitOne, the event stays signaled and the wait
            // returns at once.
            AutoResetEvent evt = new AutoResetEvent(false);
            ResultData resultData = new ResultData { code = scene.Code };
            List<ResultItemData> resultItemDataList = new List<ResultItemData>();
            // Success path. If Handling throws, for example on a failed screenshot download, no
            // item is added for that command. The count then never reaches Commands.Count and no
            // payload is built. The finally block still signals, so the loop moves on.
            Action<JObject, int> callback =
              new Action<JObject, int>((t, k) =>
              {
                  try
                  {
                      ResultItemData resultItemData = new ResultItemData
                      {
                          itemCode = commonResultItemCode,
                          itemData = Handling(t)
                      };
                      resultItemDataList.Add(resultItemData);
                  }
                  catch (Exception ex)
                  {
                      SystemLogCtrl.Error(ex.ToString());
                  }
                  finally
                  {
                      Storage(resultItemDataList, scene, resultData);
                      evt.Set();
                  }

              });

            // Error path. The error result is serialized into the item data, so a failed command
            // still counts toward completion.
            Action<Novc.Platform.DAL.Player.Access.Session.ErrorResult, int> errorAction =
               new Action<Novc.Platform.DAL.Player.Access.Session.ErrorResult, int>((t, k) =>
               {
                   try
                   {
                       ResultItemData resultItemData = new ResultItemData
                       {
                           itemCode = commonResultItemCode,
                           itemData = JObject.Parse(JSONHelper.ToJson(t))
                       };
                       resultItemDataList.Add(resultItemData);
                   }
                   catch (Exception ex)
                   {
                       SystemLogCtrl.Error(ex.ToString());
                   }
                   finally
                   {
                       Storage(resultItemDataList, scene, resultData);
                       evt.Set();
                   }
               });

            //遍历
            foreach (ItemData item in scene.Commands)
            {
                commonResultItemCode = item.ItemCode;
                //组装截屏参数
                item.Data = AssemblyScreenShotParameters(item);
                ItemCommandData itemCommand = item.ItemCommand;

                var request = new ObjectRequest<JObject, JObject>(itemCommand.What, itemCommand.Action, itemCommand.Type, 0, item.Data, callback, errorAction);
                // The queue is looked up for every command by the serial and the SCREENCONFIG
                // login type.
                RequestQueue requestQueue = CommonUtils.FetchRequestQueueBy(snCode, LoginType.SCREENCONFIG);
                try
                {
                    requestQueue.Add(request);
                }
                catch (Exception ex)
                {
                    SystemLogCtrl.Error(ex.ToString());
                    // A request that was not queued gets no answer to wait for.
                    continue;
                }
                // No timeout here. The only bound is the 20-second wait in Start.
                evt.WaitOne();
            }
        }

        /// <summary>
        /// 组装截屏参数
        /// </summary>
        /// <param name="itemData"></param>
        /// <returns></returns>
        private JObject AssemblyScreenShotParameters(ItemData itemData)
        {
            // Example: after a 10001-0011 answer gives 1920x1080, the 10001-0013 request body is
            // width 1920, height 1080, type png. Convert.ToInt32 throws if either part is not
            // numeric.
            switch (itemData.ItemCode)
            {
                case "10001-0013":
                    #region 组装截屏参数
                    ScreenShotParameter screenShotParameter = new ScreenShotParameter
                    {
                        width = Convert.ToInt32(resolutionRatio[0]),
                        height = Convert.ToInt32(resolutionRatio[1]),
                        type = "png"
                    };
                    return JObject.Parse(JSONHelper.ToJson(screenShotParameter));
                #endregion
                case "10001-0022":
                case "10005-0004":

                    return JObject.Parse(JSONHelper.ToJson(receiveCardRegionInfo3375));
                default:
                    return itemData.Data;
            }
        }

        /// <summary>
        /// Example: for a scene with four commands, the first three calls do nothing. The fourth
        /// builds the payload, logs it and writes it as &lt;scene code&gt;.json under
        /// TEMP_FOLDER\OnLineCheck.
        /// </summary>
        private void Storage(List<ResultItemData> resultItemDataList, SceneData scene, ResultData resultData)
        {
            //存储
            if (scene.Commands.Count == resultItemDataList.Count)
            {
                resultData.data = resultItemDataList;
                sendCloudData = JsonConvert.SerializeObject(new SendCloudData
                {
                    appTroubleshootingExecuteData = resultData,
                    code = resultData.code,
                    sn = AsyncDeviceVersion.Instance().RealSN,
                    applicationType = this.applicationType
                });
                SystemLogCtrl.Info(sendCloudData + "PingBossOnLineCheck_TCard_" + scene.Code);
                LogHelper.RecordInfo_JSON(sendCloudData, $"{scene.Code}.json", Path.Combine(Nova.LCT.GigabitSystem.Common.ConstValue.TEMP_FOLDER, "OnLineCheck"), true);

            }
        }

        /// <summary>
        /// Takes the last eight characters of the device serial and appends a fixed suffix.
        /// Substring throws ArgumentOutOfRangeException when the serial is shorter than eight
        /// characters.
        /// </summary>
        private string GetPassword()
        {
            string newSn = AsyncDeviceVersion.Instance().getSn();
            int num = newSn.Length;
            string strRight = newSn.Substring(num - 8, 8);
            return strRight + "<FTP_PASSWORD_SUFFIX>";

        }

        /// <summary>
        /// 下载
        /// </summary>
        /// <param name="UserName"></param>
        /// <param name="Password"></param>
        /// <param name="filePath"></param>
        /// <param name="screenShot"></param>
        public void Download(string UserName, string Password, string filePath, string screenShot)
        {
            // The host comes from the device IP and FTP port. The remote path in screenShot is
            // appended unchanged after the port.
            string host = "ftp://" + AsyncDeviceVersion.Instance().getIpAdress() + ":" + AsyncDeviceVersion.Instance().getFtpPort();
            SystemLogCtrl.Info("Download ftp = " + host);
            // Errors are logged and rethrown. The local file is created before the request, so a
            // failed transfer can leave an empty or partial file behind, which is closed.
            FileStream writer = null;
            try
            {
                writer = new FileStream(filePath, FileMode.Create);
                FtpWebRequest fileReq = (FtpWebRequest)WebRequest.Create(new Uri(host + screenShot));
                fileReq.Method = WebRequestMethods.Ftp.DownloadFile;
                fileReq.UseBinary = true;
                fileReq.Credentials = new NetworkCredential(UserName, Password);
                FtpWebResponse ftp = (FtpWebResponse)fileReq.GetResponse();
                Stream ftpStream = ftp.GetResponseStream();
                long cl = ftp.ContentLength;
                int bufferSize = 2048;
                int readCount;
                byte[] buffer = new byte[bufferSize];
                // Copies the file in 2048-byte chunks until Read returns 0.
                readCount = ftpStream.Read(buffer, 0, bufferSize);
                while (readCount > 0)
                {
                    writer.Write(buffer, 0, readCount);
                    readCount = ftpStream.Read(buffer, 0, bufferSize);
                }
                ftpStream.Close();
                writer.Close();
                ftp.Close();
            }
            catch (Exception e)
            {
                SystemLogCtrl.Error(e.ToString());
                writer?.Close();
                throw;
            }
        }


        public JObject Handling(JObject t)
        {
            // The item code comes from the shared field, not from the answer t.
            string itemCode = commonResultItemCode;
            switch (itemCode)
            {
                case "10001-0011":
                    // Example: a value of 1920x1080p60 splits on p to 1920x1080, then on x to 1920
                    // and 1080.
                    string[] resolutionRatioArray = JSONHelper.JsonToEntity<ResolutionRatio>(t.ToString()).value.Split('p')[0].Split('x');
                    resolutionRatio = resolutionRatioArray;
                    return t;
                case "0000-9999":
                    try
                    {
                        // If parsing fails, the error is logged, the previous region info is kept
                        // and t is returned unchanged.
                        receiveCardRegionInfo3375 = JSONHelper.JsonToEntity<ReceiveCardRegionInfo3375>(t.ToString());
                    }
                    catch (Exception ex)
                    {
                        SystemLogCtrl.Error(ex.ToString());
                    }
                    return t;
                case "10001-0013":
                    try
                    {
                        ScreenShotPath screenShotPath = JSONHelper.JsonToEntity<ScreenShotPath>(t.ToString());
                        string password = GetPassword();
                        string relativePath = Path.Combine(Nova.LCT.GigabitSystem.Common.ConstValue.TEMP_FOLDER, "ScreenShots");

                        new BackUpFileSaver().DirectoryFilesClear(relativePath, true);

                        //1）获取UTC时间
                        DateTime utcDateTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1, 0, 0, 0, 0));
                        //2）计算时间差TimeSpan
                        TimeSpan timeSpan = DateTime.Now - utcDateTime;
                        long currentTimeStamp = (long)timeSpan.TotalMilliseconds;

                        string dowloadFileName = relativePath + "/" + currentTimeStamp + ".png";
                        Download("admin", password, dowloadFileName, screenShotPath.path);
                        // Online, the PNG is uploaded to OnLineCheckHost and the item data carries
                        // the returned remote path. Any non-Success code throws with fileInfo as
                        // the message.
                        if (online == true)
                        {
                            BackupRestoreHttpClient backupRestoreHttpClient = new BackupRestoreHttpClient();
                            backupRestoreHttpClient.UpLoadFile(PingBossMain.OnLineCheck.ReportDataHelper.OnLineCheckHost, currentTimeStamp.ToString() + ".png",
                              dowloadFileName, out string downLoadFilePath, out string fileInfo, out PingBossErrorCode errCode);
                            if (errCode != PingBossErrorCode.Success)
                            {
                                throw new Exception(fileInfo);
                            }
                            JObject jObject = JObject.Parse(JSONHelper.ToJson(new SendCloudFileData { data = downLoadFilePath }));
                            return jObject;
                        }
                        else
                        {
                            // Offline, the whole file is read and embedded as base64 in the data
                            // field.
                            FileStream fsread = new FileStream(dowloadFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                            byte[] arrimage = new byte[fsread.Length];
                            fsread.Read(arrimage, 0, (int)fsread.Length);
                            fsread.Close();
                            string str = Convert.ToBase64String(arrimage);
                            JObject jObject = JObject.Parse(JSONHelper.ToJson(new SendCloudFileData { data = str }));
                            return jObject;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is rethrown to the callback, which logs it again and adds
                        // no item.
                        SystemLogCtrl.Error(string.Format("[online={0}] Download Error : {1}",online,ex.ToString()));
                        throw ex;
                    }
                    
                default:
                    return t;
            }
        }
    }



    /// <summary>
    /// Answer shape of 10001-0011. Its value holds the resolution text parsed in Handling.
    /// </summary>
    public class ResolutionRatio
    {
        public string value { get; set; }
    }

    public class ScreenShotPath
    {
        public string path { get; set; }
    }

    public class ScreenShotParameter
    {
        public int width { get; set; }
        public int height { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// Filled from the 0000-9999 answer and sent as the body of the region commands.
    /// </summary>
    public class ReceiveCardRegionInfo3375
    {
        public List<receiveCardRegionInfoResult> receiveCardRegionInfo { get; set; }
    }

    public class receiveCardRegionInfoResult
    {
        public int portIndex { get; set; }
        public int connectIndex { get; set; }
    }



    /// <summary>
    /// Top-level payload that Storage serializes, holding the scene result, the device serial and
    /// the application type.
    /// </summary>
    public class SendCloudData
    {
        public ResultData appTroubleshootingExecuteData { get; set; }
        public string code { get; set; }
        public string sn { get; set; }

        public int applicationType { get; set; }

    }

    public class ResultData
    {        
        public string code { get; set; }        
        public List<ResultItemData> data { get; set; }
    }

    /// <summary>
    /// One entry per command, with the answer or error JSON under its item code.
    /// </summary>
    public class ResultItemData
    {
        public string itemCode { get; set; }
        public JObject itemData { get; set; }
    }

    public class SendCloudFileData
    {
        public string data { get; set; }
    }
}
