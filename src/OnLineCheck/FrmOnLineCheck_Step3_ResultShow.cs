/*
 * Shows the result of an online check as a scrolling list of rows built at runtime from the
 * CheckResultModel passed to the constructor. On load and on each toggle click, ShowResult
 * disposes and clears the result panel, then walks the model's troubleshooting items and hands
 * each shown item to AddResultUserControl. That method fills "{xxx}" placeholders, picks a
 * detail-link type and may add a brightness task or mapping grid, and ShowResult ends with a block
 * of general suggestions. The "all" view shows every item, while the other view shows only items
 * whose normalCode is empty. Link clicks open a browser through Process.Start, and the retry
 * button stores the form's position in static fields of the loading-step form before returning
 * DialogResult.Yes.
 */
using Nova.Control;
using Nova.Control.Panel;
using Nova.LCT.GigabitSystem.CloudServerManager;
using Nova.LCT.GigabitSystem.Common;
using Nova.LCT.GigabitSystem.Log;
using Nova.LCT.GigabitSystem.SystemConfig;
using Nova.Resource.Language;
using PingBossMain.Properties;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PingBossMain.OnLineCheck
{
	/// <summary>
	/// The form opens with StartPosition set to Manual in InitializeComponent, which is what lets
	/// the top and left values given to the constructor take effect instead of being replaced by
	/// automatic placement.
	/// </summary>
	public class FrmOnLineCheck_Step3_ResultShow : Form
	{
		/// <summary>
		/// Set once in the constructor and read by ShowResult, AddCtrlOtherSuggest (code) and
		/// lblVoltageError_LinkClicked (sid and id). When it is null, ShowResult only logs and
		/// leaves the panel empty, so the other readers are never reached from it.
		/// </summary>
		private CheckResultModel checkResultModel;

		private IContainer components;

		private Label lblProcess;

		private Label lblTitle;

		private PictureBox pictureBox1;

		private SeperatePanel seperatePanel2;

		private SeperatePanel seperatePanel1;

		private CrystalButton btnClose;

		private CrystalButton btnAll;

		private CrystalButton btnSuggest;

		private FlowLayoutPanel pnlResultMain;

		/// <summary>
		/// itemLine, pnlDemoNormal, lblCheckItemSuggest and pnlDemoSuggest are design-time sample
		/// rows inside pnlResultMain. ShowResult disposes them on load, and the runtime builders
		/// repeat much of their layout (790-pixel width, margins, fonts) in code, so visual changes
		/// must be made in those builders.
		/// </summary>
		private SeperatePanel itemLine;

		private Label lblCheckItemSuggest;

		private CrystalButton btnTrayAgain;

		private FlowLayoutPanel pnlDemoNormal;

		private Label lblCheckItem;

		private LinkLabel lblCheckItemLinkHelper;

		private PictureBox picOK;

		private FlowLayoutPanel pnlDemoSuggest;

		private PictureBox picSuggest;

		private Label lblSuggestItem;

		private Label lblSuggest1;

		private Label lblSuggest2;

		private Label lblSuggest3;

		private LinkLabel lblSuggestHelper;

		/// <summary>
		/// InitializeComponent must run first so the controls exist. Position is applied
		/// afterwards, and the model is only stored here: no rows are built until the Load event
		/// calls ShowResult.
		/// </summary>
		public FrmOnLineCheck_Step3_ResultShow(int top, int left, CheckResultModel _checkResultModel)
		{
			InitializeComponent();
			base.Top = top;
			base.Left = left;
			checkResultModel = _checkResultModel;
		}

		private void FrmOnLineCheck_Step3_ResultShow_Load(object sender, EventArgs e)
		{
			// Rows are built before UpdateLanguage runs, so the form passed to it already contains
			// the runtime rows. The resource path is the base directory, then Lang, then a folder
			// named by ConstValue.LangType, then a .resources file whose name also carries
			// LangType.
			ShowResult(isBtnAll: true);
			ButtonCtrl(isBtnAll: true);
			MultiLanguageUtils.UpdateLanguage(AppDomain.CurrentDomain.BaseDirectory + "\\Lang\\" + ConstValue.LangType + "\\" + $"AllPingBoss2022.{ConstValue.LangType}.resources", this);
			Focus();
		}

		private void FrmOnLineCheck_Step3_ResultShow_Shown(object sender, EventArgs e)
		{
		}

		private void btnAll_Click(object sender, EventArgs e)
		{
			ShowResult(isBtnAll: true);
			ButtonCtrl(isBtnAll: true);
		}

		private void btnSuggest_Click(object sender, EventArgs e)
		{
			ShowResult(isBtnAll: false);
			ButtonCtrl(isBtnAll: false);
		}

		/// <summary>
		/// Only swaps the two back colors. Every caller passes the same flag it just gave
		/// ShowResult, which keeps the highlighted button in step with the view on screen.
		/// </summary>
		private void ButtonCtrl(bool isBtnAll)
		{
			if (isBtnAll)
			{
				btnAll.BackColor = Color.DodgerBlue;
				btnSuggest.BackColor = Color.Azure;
			}
			else
			{
				btnAll.BackColor = Color.Azure;
				btnSuggest.BackColor = Color.DodgerBlue;
			}
		}

		/// <summary>
		/// Rebuilds the whole panel on every call, with no incremental update. For each shown item,
		/// AddResultUserControl appends its row group in model order, and AddCtrlOtherSuggest
		/// always comes last.
		/// </summary>
		private void ShowResult(bool isBtnAll)
		{
			try
			{
				// This also removes the rows laid out in the designer, so those never appear at
				// runtime: Load calls ShowResult before the form is shown. Each switch between
				// views rebuilds every row from the model; the removed rows are disposed.
				foreach (Control control in new ArrayList(pnlResultMain.Controls))
				{
					// Iterating a copy (the ArrayList) is what lets Dispose run inside the loop:
					// disposing a child removes it from pnlResultMain.Controls, which would
					// otherwise change the collection being enumerated.
					control.Dispose();
				}
				pnlResultMain.Controls.Clear();
				// A null model, a null list or an empty list all take the else branch. That branch
				// only logs, so no "other suggestions" block is added in those cases either.
				if (checkResultModel != null && checkResultModel.deviceTroubleshootingItems != null && checkResultModel.deviceTroubleshootingItems.Count > 0)
				{
					pnlResultMain.HorizontalScroll.Minimum = 0;
					pnlResultMain.AutoScroll = true;
					// The display index grows only for items that are actually shown. In the
					// suggest view, items with normalCode "", "X", "" are labelled 1 and 2, not 1
					// and 3.
					int num = 1;
					foreach (DeviceTroubleshootingItems deviceTroubleshootingItem in checkResultModel.deviceTroubleshootingItems)
					{
						// An empty or null normalCode marks an item as not normal, so the suggest
						// view keeps only those.
						if (isBtnAll || string.IsNullOrEmpty(deviceTroubleshootingItem.normalCode))
						{
							AddResultUserControl(num, deviceTroubleshootingItem);
							num++;
						}
					}
					AddCtrlOtherSuggest();
				}
				else
				{
					SystemLogCtrl.Info("[结果展示] ShowResult: Error：checkResultModel 中结果集为空");
				}
				// Runs on both branches, so the horizontal bar stays hidden even when the list is
				// empty. AutoScroll still gives vertical scrolling.
				pnlResultMain.HorizontalScroll.Visible = false;
			}
			catch (Exception ex)
			{
				// Logged at Info level. Rows added before the exception stay in the panel, so a
				// failure can leave a partly built list.
				SystemLogCtrl.Info("[结果展示] ShowResult: Error：" + ex.ToString());
			}
		}

		/// <summary>
		/// Appends one item's row group in this order: check row, optional suggestion label,
		/// optional task or mapping grid, then a separator. Text fixes and link type are worked out
		/// in the try block, and the controls are added after it.
		/// </summary>
		private void AddResultUserControl(int checkIndex, DeviceTroubleshootingItems resultModel)
		{
			// Success is judged only by a non-empty normalCode. It selects the icon and picks
			// normalText over errorText.
			bool num = !string.IsNullOrEmpty(resultModel.normalCode);
			// A suggestion row needs both a code and a text; either being empty suppresses it.
			bool flag = !string.IsNullOrEmpty(resultModel.suggestCode) && !string.IsNullOrEmpty(resultModel.suggestText);
			// These are local copies, so the placeholder replacement below never changes the
			// model's own strings.
			string text = resultModel.normalText;
			string text2 = resultModel.errorText;
			string text3 = resultModel.suggestText;
			bool flag2 = false;
			bool flag3 = false;
			List<TCardBrightTaskTable> list = new List<TCardBrightTaskTable>();
			List<TCardBrightMappingTable> list2 = new List<TCardBrightMappingTable>();
			// The link type stays 0 unless one of the code groups below matches. A value of 0
			// means the row gets no detail link.
			int num2 = 0;
			// Any exception here is logged and the row is still added, using whatever text and
			// link type had been set before the failure.
			try
			{
				SystemLogCtrl.Info($"[结果展示]-{checkIndex}:{JSONHelper.ToJson(resultModel)}");
				// value[0] is read only when one of the three texts contains the placeholder.
				// Items without it never touch value here.
				if (text.Contains("{xxx}") || text2.Contains("{xxx}") || text3.Contains("{xxx}"))
				{
					string text4 = resultModel.value[0].value.ToString();
					if (resultModel.value[0].name.ToString().Equals("NORMAL-20001-005000-0000"))
					{
						// For this one code the value gets a " %" suffix, so a value of 85 becomes
						// "85 %".
						text4 += " %";
					}
					if (resultModel.value[0].name.ToString().Equals("NORMAL-20002-000040-0001") || resultModel.value[0].name.ToString().Equals("NORMAL-20003-000040-0001") || resultModel.value[0].name.ToString().Equals("NORMAL-20004-000040-0001"))
					{
						// These three codes map "1" and any other value to one of two localized
						// strings, chosen by key with a Chinese default.
						text4 = ((!text4.Equals("1")) ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result21", "关闭") : PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result22", "开启"));
					}
					if (resultModel.value[0].name.ToString().Equals("NORMAL-10005-0050010-0020"))
					{
						text4 = (text4.Equals("0") ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result125", "内源") : PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result126", "外源(videoSource)"));
					}
					// This if/else-if chain differs from the separate ifs around it. The
					// normalCode test in its last branch is reached only when neither name above
					// matched.
					if (resultModel.value[0].name.ToString().Equals("NORMAL-10004-000001-0001"))
					{
						text4 = ((!text4.Equals("1")) ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result2", "智能亮度模式") : PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result1", "手动亮度模式"));
					}
					else if (resultModel.value[0].name.ToString().Equals("NORMAL-10004-000040-0001"))
					{
						text4 = ((!text4.Equals("1")) ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result4", "自动任务") : PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result3", "定时任务"));
					}
					else if (resultModel.normalCode.Equals("NORMAL-10004-000020") || resultModel.normalCode.Equals("NORMAL-10004-000060"))
					{
						// These are the same codes whose value is parsed as a JSON table further
						// down. Blanking the substitute keeps that raw JSON out of the sentence.
						text4 = "";
					}
					if (resultModel.value[0].name.ToString().Equals("NORMAL-10002-000030-0001"))
					{
						text4 = ((!text4.Equals("1")) ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result6", "实体") : PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result5", "软"));
					}
					if (resultModel.value[0].name.ToString().Equals("NORMAL-10006-002000-0000"))
					{
						// Unlike the other mappings, this one compares against the text "true"
						// rather than "1".
						text4 = ((!text4.Equals("true")) ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result8", "静态") : PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result7", "动态"));
					}
					// Replace swaps every occurrence in each of the three texts, all with the same
					// single value.
					text = text.Replace("{xxx}", text4);
					text2 = text2.Replace("{xxx}", text4);
					text3 = text3.Replace("{xxx}", text4);
				}
				// The three groups are tested in order and the first match wins. The first two use
				// substring Contains, while the third uses exact Equals. Example: an abnormalCode
				// of "ERROR-20002-000030" gives type 2. The type ends up as the link's Tag and as
				// the type query parameter.
				if (resultModel.abnormalCode.Contains("ERROR-20001-003000") || resultModel.normalCode.Contains("NORMAL-20001-003000") || resultModel.abnormalCode.Contains("ERROR-20002-000010") || resultModel.normalCode.Contains("NORMAL-20002-000010") || resultModel.abnormalCode.Contains("ERROR-20003-000010") || resultModel.normalCode.Contains("NORMAL-20003-000010") || resultModel.abnormalCode.Contains("ERROR-20004-000010") || resultModel.normalCode.Contains("NORMAL-20004-000010"))
				{
					num2 = 1;
				}
				else if (resultModel.abnormalCode.Contains("ERROR-20001-004000") || resultModel.normalCode.Contains("NORMAL-20001-004000") || resultModel.abnormalCode.Contains("ERROR-20002-000020") || resultModel.abnormalCode.Contains("ERROR-20002-000030") || resultModel.normalCode.Contains("NORMAL-20002-000020") || resultModel.abnormalCode.Contains("ERROR-20003-000020") || resultModel.abnormalCode.Contains("ERROR-20003-000030") || resultModel.normalCode.Contains("NORMAL-20003-000020") || resultModel.abnormalCode.Contains("ERROR-20004-000020") || resultModel.abnormalCode.Contains("ERROR-20004-000030") || resultModel.normalCode.Contains("NORMAL-20004-000020"))
				{
					num2 = 2;
				}
				else if (resultModel.normalCode.Equals("NORMAL-20001-002000") || resultModel.abnormalCode.Equals("ERROR-20001-002000") || resultModel.abnormalCode.Equals("ERROR-20001-002010") || resultModel.normalCode.Equals("NORMAL-20002-000001") || resultModel.normalCode.Equals("NORMAL-20003-000001") || resultModel.normalCode.Equals("NORMAL-20004-000001"))
				{
					num2 = 3;
				}
				// The else-if makes the task table and the mapping table mutually exclusive for
				// one item. Both read value[0].value as JSON.
				if (resultModel.normalCode.Contains("NORMAL-10004-000020") || resultModel.abnormalCode.Contains("ERROR-10004-000020"))
				{
					flag2 = true;
					list = JSONHelper.JsonToEntity<List<TCardBrightTaskTable>>(resultModel.value[0].value.ToString());
				}
				else if (resultModel.normalCode.Contains("NORMAL-10004-000060") || resultModel.abnormalCode.Contains("ERROR-10004-000060"))
				{
					flag3 = true;
					list2 = JSONHelper.JsonToEntity<List<TCardBrightMappingTable>>(resultModel.value[0].value.ToString());
				}
			}
			catch (Exception ex)
			{
				SystemLogCtrl.Error("[结果展示-处理输出数据] AddResultUserControl:Error：" + ex.ToString());
			}
			// When success is true the normal text is shown, otherwise the error text, each with
			// placeholders already replaced.
			AddCtrlCheckItem(checkIndex, num ? text : text2, num, num2);
			// A suggestion is shown only for items that failed and that carry a suggestion.
			if (!num && flag)
			{
				AddCtrlCheckItemSuggest(text3);
			}
			// The null check covers JsonToEntity returning null. An empty parsed list adds no
			// grid.
			if (flag2 && list != null && list.Count > 0)
			{
				List<TCardBrightTaskTable_Result> list3 = new List<TCardBrightTaskTable_Result>();
				foreach (TCardBrightTaskTable item in list)
				{
					// Strips line breaks, square brackets and double quotes, then leading spaces,
					// so a value like ["0 0 8 * * ?"] becomes 0 0 8 * * ? before translation.
					string str = item.cron.ToString().Replace("\r\n", "").Replace("[", "")
						.Replace("]", "")
						.Replace("\"", "")
						.TrimStart(' ');
					string text4 = TranslateToChinese(str);
					// The translated text is split on '@'. Part 0 goes to the repeat column and
					// part 2 to the start-time column, so "A@B@C" gives ColA "C" and ColC "A".
					string[] array = text4.Split(new char[2] { '@', '@' });
					SystemLogCtrl.Info("cronStr=[" + str + "],cronStrRes =[" + text4 + "]");
					TCardBrightTaskTable_Result tCardBrightTaskTable_Result = new TCardBrightTaskTable_Result();
					tCardBrightTaskTable_Result.ColA = array[2];
					// Type 2 shows the automatic label. Any other type shows the scheduled label
					// followed by the args without brackets and with "%", so args [80] reads as
					// the scheduled label plus "80%".
					tCardBrightTaskTable_Result.ColB = ((item.type == 2) ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result10", "自动") : (PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result9", "定时") + " " + item.args.ToString().Replace("[", "").Replace("]", "")
						.Trim() + "%"));
					tCardBrightTaskTable_Result.ColC = array[0];
					// Dates are formatted yyyy-MM-dd. An end year above 4000 is shown as the
					// localized "permanent" string instead of a date.
					tCardBrightTaskTable_Result.ColD = item.startTime.ToString("yyyy-MM-dd") + "～" + ((item.endTime.Year > 4000) ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result13", "永久有效") : item.endTime.ToString("yyyy-MM-dd"));
					tCardBrightTaskTable_Result.ColE = (item.enable ? PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result11", "启用") : PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result12", "不启用"));
					list3.Add(tCardBrightTaskTable_Result);
				}
				CreateBrightTaskTable(list3);
			}
			if (flag3 && list2 != null && list2.Count > 0)
			{
				CreateBrightMappingTable(list2);
			}
			// Every item ends with this separator, in both views, including the last one before
			// the suggestions block.
			SeperatePanel seperatePanel = new SeperatePanel();
			seperatePanel.ColorGradualType = GradualColorPanel.GradualType.Horizonal;
			seperatePanel.GradualStartColor = SystemColors.GradientInactiveCaption;
			seperatePanel.GradualStopColor = SystemColors.ControlLight;
			seperatePanel.Margin = new Padding(3, 8, 3, 3);
			seperatePanel.Name = "itemLine";
			seperatePanel.SeperateLineHeight = 2;
			seperatePanel.Size = new Size(790, 10);
			seperatePanel.Text = " ";
			pnlResultMain.Controls.Add(seperatePanel);
		}

		/// <summary>
		/// Builds one flow row: a status icon, a label with a localized index prefix, and a detail
		/// link when scannerErrorType is positive.
		/// </summary>
		private void AddCtrlCheckItem(int index, string checkItemStr, bool success, int scannerErrorType)
		{
			FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
			// FlowLayoutPanel places its children itself, so Location values set on the row and
			// its children here have no effect once they are added to a flow panel.
			flowLayoutPanel.Location = new Point(3, 28);
			flowLayoutPanel.Size = new Size(790, 40);
			PictureBox pictureBox = new PictureBox();
			pictureBox.Image = (success ? Resources.pb_normal_Big : Resources.pb_error_Big);
			pictureBox.Location = new Point(0, 0);
			pictureBox.Margin = new Padding(0);
			pictureBox.Size = new Size(22, 22);
			pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBox.TabStop = false;
			flowLayoutPanel.Controls.Add(pictureBox);
			Label label = new Label();
			label.Font = new Font("宋体", 11f);
			label.Location = new Point(28, 5);
			label.Margin = new Padding(3, 5, 0, 3);
			label.Size = new Size(515, 30);
			// The text reads 【 + localized "check item" word + index + 】： + the item text, so
			// index 3 gives the prefix for item 3.
			label.Text = $"【{PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("CheckItem", "检查项")}{index}】：{checkItemStr}";
			label.TextAlign = ContentAlignment.TopLeft;
			flowLayoutPanel.Controls.Add(label);
			if (scannerErrorType > 0)
			{
				LinkLabel linkLabel = new LinkLabel();
				linkLabel.Font = new Font("宋体", 11f, FontStyle.Bold);
				linkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
				linkLabel.LinkColor = Color.FromArgb(0, 192, 0);
				linkLabel.Location = new Point(530, 5);
				linkLabel.Margin = new Padding(0, 5, 0, 0);
				linkLabel.Size = new Size(240, 30);
				linkLabel.TabStop = true;
				// The click handler reads this Tag back with ToString and passes it on as the type
				// in the detail URL.
				linkLabel.Tag = scannerErrorType;
				linkLabel.TextAlign = ContentAlignment.TopRight;
				linkLabel.Text = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("ClickAndGetDetail", "点击查看详情") ?? "";
				linkLabel.LinkClicked += lblVoltageError_LinkClicked;
				flowLayoutPanel.Controls.Add(linkLabel);
			}
			else
			{
				// Without a link the label widens from 515 to 755 pixels to use the space the link
				// would take.
				label.Size = new Size(755, 30);
			}
			pnlResultMain.Controls.Add(flowLayoutPanel);
		}

		/// <summary>
		/// Sizes the label by estimating line count from the text, because the label is not
		/// AutoSize.
		/// </summary>
		private void AddCtrlCheckItemSuggest(string suggestContent)
		{
			int height = 30;
			// This counts bytes under Encoding.Default, not characters, so multibyte characters
			// weigh more where the code page encodes them that way. Example: 200 bytes gives
			// (80/80+1)*15 = 30, for a height of 60. 121 bytes gives 15, for a height of 45.
			int byteCount = Encoding.Default.GetByteCount(suggestContent);
			if (byteCount > 120)
			{
				height += ((byteCount - 120) / 80 + 1) * 15;
			}
			// The separator is the two-character text backslash plus n, not a real newline. Three
			// non-empty segments add (3-1)*15 = 30 more pixels.
			int num = suggestContent.Split(new string[1] { "\\n" }, StringSplitOptions.RemoveEmptyEntries).Length;
			if (num > 1)
			{
				height += (num - 1) * 15;
			}
			Label label = new Label();
			label.Font = new Font("宋体", 11f);
			label.Location = new Point(30, 59);
			label.Margin = new Padding(28, 3, 3, 3);
			label.Size = new Size(760, height);
			// Each literal backslash-n becomes a real line break followed by two spaces, which
			// indents the following lines.
			label.Text = "【" + PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("SuggestItem", "建议排查项") + "】：" + suggestContent.Replace("\\n", "\n  ");
			label.TextAlign = ContentAlignment.MiddleLeft;
			pnlResultMain.Controls.Add(label);
		}

		/// <summary>
		/// num numbers the suggestion lines and num2 tracks the panel height. The height starts at
		/// 90 and grows by 20 for each rule-specific line, and it is applied only at the end.
		/// </summary>
		private void AddCtrlOtherSuggest()
		{
			int num = 1;
			FlowLayoutPanel flowLayoutPanel = new FlowLayoutPanel();
			flowLayoutPanel.Location = new Point(3, 115);
			int num2 = 90;
			PictureBox pictureBox = new PictureBox();
			pictureBox.Image = Resources.pb_suggest_Big;
			pictureBox.Location = new Point(0, 0);
			pictureBox.Margin = new Padding(0);
			pictureBox.Size = new Size(22, 22);
			pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
			pictureBox.TabStop = false;
			flowLayoutPanel.Controls.Add(pictureBox);
			Label label = new Label();
			label.Font = new Font("宋体", 11f);
			label.Location = new Point(28, 5);
			label.Margin = new Padding(3, 5, 0, 3);
			label.Size = new Size(730, 20);
			label.Text = "【" + PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem", "其他建议排查项") + "】：";
			label.TextAlign = ContentAlignment.MiddleLeft;
			flowLayoutPanel.Controls.Add(label);
			// Exact Equals against the model's rule code. Each matching block adds its own
			// numbered lines ahead of the fixed ones.
			if (checkResultModel.code.Equals("RULE-10001"))
			{
				Label label2 = new Label();
				label2.Font = new Font("宋体", 11f);
				label2.Location = new Point(30, 30);
				label2.Margin = new Padding(30, 2, 3, 3);
				label2.Size = new Size(772, 20);
				label2.Text = $"{num++}.{PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem5", "根据信号灯闪烁判断状态")}";
				label2.TextAlign = ContentAlignment.MiddleLeft;
				flowLayoutPanel.Controls.Add(label2);
				num2 += 20;
			}
			if (checkResultModel.code.Equals("RULE-10006"))
			{
				Label label3 = new Label();
				label3.Font = new Font("宋体", 11f);
				label3.Location = new Point(30, 30);
				label3.Margin = new Padding(30, 2, 3, 3);
				label3.Size = new Size(772, 20);
				label3.Text = $"{num++}.{PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem1", "请检查所在网络能否正常联网")}";
				label3.TextAlign = ContentAlignment.MiddleLeft;
				flowLayoutPanel.Controls.Add(label3);
				num2 += 20;
			}
			// These three rule codes add two lines. For "RULE-20003" the height becomes 130, the
			// two lines are numbered 1 and 2, and the contact line is 3.
			if (checkResultModel.code.Equals("RULE-20002") || checkResultModel.code.Equals("RULE-20003") || checkResultModel.code.Equals("RULE-20004"))
			{
				Label label4 = new Label();
				label4.Font = new Font("宋体", 11f);
				label4.Location = new Point(30, 30);
				label4.Margin = new Padding(30, 2, 3, 3);
				label4.Size = new Size(772, 20);
				label4.Text = $"{num++}.{PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem7", "检查视频线材是否匹配")}";
				label4.TextAlign = ContentAlignment.MiddleLeft;
				flowLayoutPanel.Controls.Add(label4);
				num2 += 20;
				Label label5 = new Label();
				label5.Font = new Font("宋体", 11f);
				label5.Location = new Point(30, 30);
				label5.Margin = new Padding(30, 2, 3, 3);
				label5.Size = new Size(772, 20);
				label5.Text = $"{num++}.{PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem8", "检查输入源画面是否正常")}";
				label5.TextAlign = ContentAlignment.MiddleLeft;
				flowLayoutPanel.Controls.Add(label5);
				num2 += 20;
			}
			// The contact line is always added, numbered after any rule-specific lines.
			Label label6 = new Label();
			label6.Font = new Font("宋体", 11f);
			label6.Location = new Point(30, 55);
			label6.Margin = new Padding(30, 2, 3, 3);
			label6.Size = new Size(772, 20);
			label6.Text = $"{num++}.{PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem2", "其他情况请联系客服400-000-0000提供支持")}";
			label6.TextAlign = ContentAlignment.MiddleLeft;
			flowLayoutPanel.Controls.Add(label6);
			bool flag = false;
			ConstValue.LangType.Split('-')[0].ToLower();
			// Only the exact string "zh-CN" keeps the flag false. Any other language, including
			// other Chinese tags, leaves out the help text and link.
			if (ConstValue.LangType != "zh-CN")
			{
				flag = true;
			}
			if (!flag)
			{
				Label label7 = new Label();
				label7.AutoSize = true;
				label7.Font = new Font("宋体", 11f);
				label7.Location = new Point(30, 83);
				label7.Margin = new Padding(30, 5, 0, 3);
				label7.Size = new Size(83, 15);
				label7.Text = $"{num++}.{PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem3", "点击此处")}";
				label7.TextAlign = ContentAlignment.MiddleLeft;
				flowLayoutPanel.Controls.Add(label7);
				LinkLabel linkLabel = new LinkLabel();
				linkLabel.AutoSize = true;
				linkLabel.Font = new Font("宋体", 11f, FontStyle.Bold);
				linkLabel.LinkBehavior = LinkBehavior.NeverUnderline;
				linkLabel.LinkColor = Color.FromArgb(0, 192, 0);
				linkLabel.Location = new Point(113, 83);
				linkLabel.Margin = new Padding(0, 5, 3, 3);
				linkLabel.Size = new Size(103, 15);
				linkLabel.TabStop = true;
				linkLabel.Text = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3("OtherSuggestItem4", "获取在线帮助") ?? "";
				// Clicking opens the online-check host and reports the click, as done in
				// lblHelperLink_LinkClicked.
				linkLabel.LinkClicked += lblHelperLink_LinkClicked;
				flowLayoutPanel.Controls.Add(linkLabel);
			}
			// Size is set only after all labels are known, so num2 already includes every
			// conditional line.
			flowLayoutPanel.Size = new Size(790, num2);
			pnlResultMain.Controls.Add(flowLayoutPanel);
		}

		/// <summary>
		/// Builds a five-column read-only-style grid bound by DataPropertyName to ColA through ColE
		/// of the result rows built in AddResultUserControl. The grid is a fixed 730x200 and
		/// scrolls internally.
		/// </summary>
		private void CreateBrightTaskTable(List<TCardBrightTaskTable_Result> modelList)
		{
			DataGridView dataGridView = new DataGridView();
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn5 = new DataGridViewTextBoxColumn();
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			new DataGridViewCellStyle();
			dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridView.BackgroundColor = Color.AliceBlue;
			dataGridView.BorderStyle = BorderStyle.None;
			dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = SystemColors.Control;
			dataGridViewCellStyle.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			dataGridViewCellStyle.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle.Padding = new Padding(0, 5, 0, 5);
			dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
			dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
			dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			// Columns are added before DataSource is set at the end, so binding maps onto these
			// named columns by DataPropertyName.
			dataGridView.Columns.AddRange(dataGridViewTextBoxColumn, dataGridViewTextBoxColumn2, dataGridViewTextBoxColumn3, dataGridViewTextBoxColumn4, dataGridViewTextBoxColumn5);
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = SystemColors.Window;
			dataGridViewCellStyle2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = SystemColors.ControlLight;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.WindowText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
			dataGridView.Location = new Point(35, 222);
			dataGridView.Margin = new Padding(32, 2, 2, 2);
			dataGridView.MultiSelect = false;
			dataGridView.Name = "dgvBrightTask";
			dataGridView.RowHeadersVisible = false;
			dataGridView.RowHeadersWidth = 51;
			dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridView.RowTemplate.Height = 27;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView.Size = new Size(730, 200);
			dataGridView.TabIndex = 43;
			dataGridViewTextBoxColumn.DataPropertyName = "ColA";
			dataGridViewTextBoxColumn.FillWeight = 80f;
			dataGridViewTextBoxColumn.HeaderText = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result14", "开启时间");
			dataGridViewTextBoxColumn.MinimumWidth = 6;
			dataGridViewTextBoxColumn.Name = "ValueA";
			dataGridViewTextBoxColumn.ReadOnly = true;
			dataGridViewTextBoxColumn2.DataPropertyName = "ColB";
			dataGridViewTextBoxColumn2.FillWeight = 80f;
			dataGridViewTextBoxColumn2.HeaderText = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result15", "调节类型");
			dataGridViewTextBoxColumn2.MinimumWidth = 6;
			dataGridViewTextBoxColumn2.Name = "ValueB";
			dataGridViewTextBoxColumn2.ReadOnly = true;
			dataGridViewTextBoxColumn3.DataPropertyName = "ColC";
			dataGridViewTextBoxColumn3.FillWeight = 140f;
			dataGridViewTextBoxColumn3.HeaderText = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result16", "重复方式");
			dataGridViewTextBoxColumn3.MaxInputLength = 64;
			dataGridViewTextBoxColumn3.MinimumWidth = 6;
			dataGridViewTextBoxColumn3.Name = "ColC";
			dataGridViewTextBoxColumn4.DataPropertyName = "ColD";
			dataGridViewTextBoxColumn4.FillWeight = 120f;
			dataGridViewTextBoxColumn4.HeaderText = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result17", "有效日期");
			dataGridViewTextBoxColumn4.MinimumWidth = 6;
			dataGridViewTextBoxColumn4.Name = "ColD";
			dataGridViewTextBoxColumn4.ReadOnly = true;
			dataGridViewTextBoxColumn4.Resizable = DataGridViewTriState.True;
			dataGridViewTextBoxColumn5.DataPropertyName = "ColE";
			dataGridViewTextBoxColumn5.FillWeight = 80f;
			dataGridViewTextBoxColumn5.HeaderText = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result18", "是否启用");
			dataGridViewTextBoxColumn5.MinimumWidth = 6;
			dataGridViewTextBoxColumn5.Name = "ColE";
			dataGridViewTextBoxColumn5.ReadOnly = true;
			// The grid is added after the item's check and suggestion rows, so it appears directly
			// under them in the flow.
			pnlResultMain.Controls.Add(dataGridView);
			dataGridView.DataSource = modelList;
		}

		/// <summary>
		/// Binds the parsed mapping rows directly, with no conversion. The two columns read the
		/// environmentBrightness and screenBrightness properties of each TCardBrightMappingTable.
		/// </summary>
		private void CreateBrightMappingTable(List<TCardBrightMappingTable> modelList)
		{
			DataGridView dataGridView = new DataGridView();
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
			DataGridViewTextBoxColumn dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
			dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
			dataGridView.BackgroundColor = Color.AliceBlue;
			dataGridView.BorderStyle = BorderStyle.None;
			dataGridView.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
			DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
			DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
			dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle.BackColor = SystemColors.Control;
			dataGridViewCellStyle.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			dataGridViewCellStyle.ForeColor = SystemColors.WindowText;
			dataGridViewCellStyle.Padding = new Padding(0, 5, 0, 5);
			dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
			dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
			dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
			dataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
			dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			dataGridView.Columns.AddRange(dataGridViewTextBoxColumn, dataGridViewTextBoxColumn2);
			dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
			dataGridViewCellStyle2.BackColor = SystemColors.Window;
			dataGridViewCellStyle2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
			dataGridViewCellStyle2.SelectionBackColor = SystemColors.ControlLight;
			dataGridViewCellStyle2.SelectionForeColor = SystemColors.WindowText;
			dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
			dataGridView.DefaultCellStyle = dataGridViewCellStyle2;
			dataGridView.Location = new Point(35, 130);
			dataGridView.Margin = new Padding(32, 2, 2, 2);
			dataGridView.MultiSelect = false;
			dataGridView.Name = "dgvBrightMapping";
			dataGridView.RowHeadersVisible = false;
			dataGridView.RowHeadersWidth = 51;
			dataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			dataGridView.RowTemplate.Height = 27;
			dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			dataGridView.Size = new Size(730, 200);
			dataGridView.TabIndex = 42;
			dataGridViewTextBoxColumn.DataPropertyName = "environmentBrightness";
			dataGridViewTextBoxColumn.FillWeight = 135.7806f;
			dataGridViewTextBoxColumn.HeaderText = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result19", "环境亮度");
			dataGridViewTextBoxColumn.MinimumWidth = 6;
			dataGridViewTextBoxColumn.Name = "environmentBrightness";
			dataGridViewTextBoxColumn.ReadOnly = true;
			dataGridViewTextBoxColumn2.DataPropertyName = "screenBrightness";
			dataGridViewCellStyle3.BackColor = Color.White;
			dataGridViewCellStyle3.Padding = new Padding(2);
			dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle3;
			dataGridViewTextBoxColumn2.FillWeight = 135.7806f;
			dataGridViewTextBoxColumn2.HeaderText = PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result20", "调节亮度");
			dataGridViewTextBoxColumn2.MaxInputLength = 64;
			dataGridViewTextBoxColumn2.MinimumWidth = 6;
			dataGridViewTextBoxColumn2.Name = "screenBrightness";
			pnlResultMain.Controls.Add(dataGridView);
			dataGridView.DataSource = modelList;
		}

		/// <summary>
		/// Builds the detail address from the configured online-check host, a hash route carrying
		/// the model's sid and id, and the link's Tag as the type query parameter. If the host
		/// contains a particular domain fragment, a fixed diagnosis host is used instead. The
		/// result is logged and then opened with Process.Start.
		/// </summary>
		private void lblVoltageError_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			string text = ((LinkLabel)sender).Tag.ToString();
			string text2 = ReportDataHelper.OnLineCheckHost;
			if (text2.Contains("cn.cloud.example"))
			{
				text2 = "https://www.diagnosis.example";
			}
			string text3 = text2 + "/#/diagnosisTopo/" + checkResultModel.sid + "/" + checkResultModel.id + "?from=lct&type=" + text;
			SystemLogCtrl.Info("同步卡查看详情：type=" + text + ",urlStr=[" + text3 + "]");
			System.Diagnostics.Process.Start(text3);
		}

		/// <summary>
		/// Runs CronHelper's Chinese description through a chain of phrase replacements, each
		/// swapping a Chinese phrase for its localized string. With default strings every
		/// replacement leaves the text unchanged. AddResultUserControl later splits this result on
		/// '@' and reads parts 0 and 2.
		/// </summary>
		private string TranslateToChinese(string cronStr)
		{
			return CronHelper.TranslateToChinese(cronStr).Replace("每月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result100", "每月")).Replace("每天", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result101", "每天"))
				.Replace("每时", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result102", "每时"))
				.Replace("每分", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result103", "每分"))
				.Replace("每秒", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result104", "每秒"))
				.Replace("一次", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result105", "一次"))
				.Replace("1月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result106", "1月"))
				.Replace("2月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result107", "2月"))
				.Replace("3月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result108", "3月"))
				.Replace("4月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result109", "4月"))
				.Replace("5月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result110", "5月"))
				.Replace("6月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result111", "6月"))
				.Replace("7月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result112", "7月"))
				.Replace("8月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result113", "8月"))
				.Replace("9月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result114", "9月"))
				.Replace("10月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result115", "10月"))
				.Replace("11月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result116", "11月"))
				.Replace("12月", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result117", "12月"))
				.Replace("周一", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result118", "周一"))
				.Replace("周二", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result119", "周二"))
				.Replace("周三", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result120", "周三"))
				.Replace("周四", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result121", "周四"))
				.Replace("周五", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result122", "周五"))
				.Replace("周六", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result123", "周六"))
				.Replace("周天", PingBossHelper.GetLanguageInfo_FrmOnLineCheck_Step3String("result124", "周天"));
		}

		/// <summary>
		/// Opens the online-check host itself and then passes an event name and a table with empty
		/// result and reason fields to TransferData.
		/// </summary>
		private void lblHelperLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			System.Diagnostics.Process.Start(ReportDataHelper.OnLineCheckHost);
			ShenceDataTransfer.TransferData("点击获取帮助", new Hashtable { 
			{
				"result",
				""
			},
			{
				"reason",
				""
			} });
		}

		/// <summary>
		/// Copies this form's position into static fields of the loading-step form before returning
		/// Yes. For a form shown with ShowDialog, setting DialogResult hides it and returns that
		/// value to the caller.
		/// </summary>
		private void btnTrayAgain_Click(object sender, EventArgs e)
		{
			FrmOnLineCheck_Step2_StartLoading.TopNew = base.Top;
			FrmOnLineCheck_Step2_StartLoading.LeftNew = base.Left;
			base.DialogResult = DialogResult.Yes;
		}

		/// <summary>
		/// For a form shown with ShowDialog, Close returns DialogResult.Cancel, which the caller
		/// can tell apart from the Yes set by the retry button.
		/// </summary>
		private void btnClose_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			ShowResult(isBtnAll: true);
			ButtonCtrl(isBtnAll: true);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the fixed chrome and the sample rows inside pnlResultMain. ControlBox is false,
		/// so the title bar has no close button and the Close and retry buttons are the on-screen
		/// ways out. Load and Shown are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(PingBossMain.OnLineCheck.FrmOnLineCheck_Step3_ResultShow));
			this.lblProcess = new System.Windows.Forms.Label();
			this.lblTitle = new System.Windows.Forms.Label();
			this.seperatePanel2 = new Nova.Control.Panel.SeperatePanel();
			this.seperatePanel1 = new Nova.Control.Panel.SeperatePanel();
			this. btnClose = new Nova.Control.CrystalButton();
			this.btnAll = new Nova.Control.CrystalButton();
			this.btnSuggest = new Nova.Control.CrystalButton();
			this.pnlResultMain = new System.Windows.Forms.FlowLayoutPanel();
			this.itemLine = new Nova.Control.Panel.SeperatePanel();
			this.pnlDemoNormal = new System.Windows.Forms.FlowLayoutPanel();
			this.picOK = new System.Windows.Forms.PictureBox();
			this.lblCheckItem = new System.Windows.Forms.Label();
			this.lblCheckItemLinkHelper = new System.Windows.Forms.LinkLabel();
			this.lblCheckItemSuggest = new System.Windows.Forms.Label();
			this.pnlDemoSuggest = new System.Windows.Forms.FlowLayoutPanel();
			this.picSuggest = new System.Windows.Forms.PictureBox();
			this.lblSuggestItem = new System.Windows.Forms.Label();
			this.lblSuggest1 = new System.Windows.Forms.Label();
			this.lblSuggest2 = new System.Windows.Forms.Label();
			this.lblSuggest3 = new System.Windows.Forms.Label();
			this.lblSuggestHelper = new System.Windows.Forms.LinkLabel();
			this.btnTrayAgain = new Nova.Control.CrystalButton();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pnlResultMain.SuspendLayout();
			this.pnlDemoNormal.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picOK)).BeginInit();
			this.pnlDemoSuggest.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSuggest)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// lblProcess
			// 
			this.lblProcess.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.lblProcess.Font = new System.Drawing.Font("宋体", 11F);
			this.lblProcess.Location = new System.Drawing.Point(122, 47);
			this.lblProcess.Name = "lblProcess";
			this.lblProcess.Size = new System.Drawing.Size(805, 33);
			this.lblProcess.TabIndex = 37;
			this.lblProcess.Text = "当前进度：100%，请根据系统提示完成排查并解决故障";
			// 
			// lblTitle
			// 
			this.lblTitle.AutoSize = true;
			this.lblTitle.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.lblTitle.Location = new System.Drawing.Point(120, 17);
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(89, 19);
			this.lblTitle.TabIndex = 36;
			this.lblTitle.Text = "诊断完成";
			// 
			// seperatePanel2
			// 
			this.seperatePanel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.seperatePanel2.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.Horizonal;
			this.seperatePanel2.GradualStartColor = System.Drawing.Color.SlateGray;
			this.seperatePanel2.GradualStopColor = System.Drawing.Color.LightBlue;
			this.seperatePanel2.Location = new System.Drawing.Point(-11, 622);
			this.seperatePanel2.Name = "seperatePanel2";
			this.seperatePanel2.SeperateLineHeight = 2;
			this.seperatePanel2.Size = new System.Drawing.Size(975, 19);
			this.seperatePanel2.TabIndex = 34;
			this.seperatePanel2.Text = " ";
			// 
			// seperatePanel1
			// 
			this.seperatePanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.seperatePanel1.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.Horizonal;
			this.seperatePanel1.GradualStartColor = System.Drawing.Color.SlateGray;
			this.seperatePanel1.GradualStopColor = System.Drawing.Color.LightBlue;
			this.seperatePanel1.Location = new System.Drawing.Point(-11, 76);
			this.seperatePanel1.Name = "seperatePanel1";
			this.seperatePanel1.SeperateLineHeight = 2;
			this.seperatePanel1.Size = new System.Drawing.Size(975, 19);
			this.seperatePanel1.TabIndex = 33;
			this.seperatePanel1.Text = " ";
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.AutoEllipsis = true;
			this.btnClose.BackColor = System.Drawing.Color.DodgerBlue;
			this.btnClose.BottonActivatedColor = System.Drawing.Color.LimeGreen;
			this.btnClose.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
			this.btnClose.ButtonClickColor = System.Drawing.Color.Green;
			this.btnClose.ButtonCornorRadius = 3;
			this.btnClose.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
			this.btnClose.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
			this.btnClose.ForeColor = System.Drawing.Color.Black;
			this.btnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnClose.IsButtonFoucs = false;
			this.btnClose.Location = new System.Drawing.Point(693, 641);
			this.btnClose.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(125, 33);
			this.btnClose.TabIndex = 32;
			this.btnClose.Text = "关闭";
			this.btnClose.Transparency = 50;
			this.btnClose.UseVisualStyleBackColor = false;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// btnAll
			// 
			this.btnAll.AutoEllipsis = true;
			this.btnAll.BackColor = System.Drawing.Color.DodgerBlue;
			this.btnAll.BottonActivatedColor = System.Drawing.Color.DodgerBlue;
			this.btnAll.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
			this.btnAll.ButtonClickColor = System.Drawing.Color.Green;
			this.btnAll.ButtonCornorRadius = 3;
			this.btnAll.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
			this.btnAll.ButtonSelectedColor = System.Drawing.Color.DodgerBlue;
			this.btnAll.ForeColor = System.Drawing.Color.Black;
			this.btnAll.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnAll.IsButtonFoucs = false;
			this.btnAll.Location = new System.Drawing.Point(17, 101);
			this.btnAll.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.btnAll.Name = "btnAll";
			this.btnAll.Size = new System.Drawing.Size(125, 33);
			this.btnAll.TabIndex = 38;
			this.btnAll.Text = "全部";
			this.btnAll.Transparency = 50;
			this.btnAll.UseVisualStyleBackColor = false;
			this.btnAll.Click += new System.EventHandler(this.btnAll_Click);
			// 
			// btnSuggest
			// 
			this.btnSuggest.AutoEllipsis = true;
			this.btnSuggest.BackColor = System.Drawing.Color.Azure;
			this.btnSuggest.BottonActivatedColor = System.Drawing.Color.LimeGreen;
			this.btnSuggest.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
			this.btnSuggest.ButtonClickColor = System.Drawing.Color.Green;
			this.btnSuggest.ButtonCornorRadius = 3;
			this.btnSuggest.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
			this.btnSuggest.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
			this.btnSuggest.ForeColor = System.Drawing.Color.Black;
			this.btnSuggest.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnSuggest.IsButtonFoucs = false;
			this.btnSuggest.Location = new System.Drawing.Point(144, 101);
			this.btnSuggest.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.btnSuggest.Name = "btnSuggest";
			this.btnSuggest.Size = new System.Drawing.Size(151, 33);
			this.btnSuggest.TabIndex = 39;
			this.btnSuggest.Text = "建议排查项";
			this.btnSuggest.Transparency = 50;
			this.btnSuggest.UseVisualStyleBackColor = false;
			this.btnSuggest.Click += new System.EventHandler(this.btnSuggest_Click);
			// 
			// pnlResultMain
			// 
			this.pnlResultMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.pnlResultMain.Controls.Add(this.itemLine);
			this.pnlResultMain.Controls.Add(this.pnlDemoNormal);
			this.pnlResultMain.Controls.Add(this.lblCheckItemSuggest);
			this.pnlResultMain.Controls.Add(this.pnlDemoSuggest);
			this.pnlResultMain.Location = new System.Drawing.Point(12, 152);
			this.pnlResultMain.Name = "pnlResultMain";
			this.pnlResultMain.Size = new System.Drawing.Size(822, 471);
			this.pnlResultMain.TabIndex = 40;
			// 
			// itemLine
			// 
			this.itemLine.ColorGradualType = Nova.Control.Panel.GradualColorPanel.GradualType.Horizonal;
			this.itemLine.GradualStartColor = System.Drawing.SystemColors.GradientInactiveCaption;
			this.itemLine.GradualStopColor = System.Drawing.SystemColors.ControlLight;
			this.itemLine.Location = new System.Drawing.Point(3, 8);
			this.itemLine.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
			this.itemLine.Name = "itemLine";
			this.itemLine.SeperateLineHeight = 2;
			this.itemLine.Size = new System.Drawing.Size(790, 19);
			this.itemLine.TabIndex = 38;
			this.itemLine.Text = " ";
			// 
			// pnlDemoNormal
			// 
			this.pnlDemoNormal.Controls.Add(this.picOK);
			this.pnlDemoNormal.Controls.Add(this.lblCheckItem);
			this.pnlDemoNormal.Controls.Add(this.lblCheckItemLinkHelper);
			this.pnlDemoNormal.Location = new System.Drawing.Point(3, 33);
			this.pnlDemoNormal.Name = "pnlDemoNormal";
			this.pnlDemoNormal.Size = new System.Drawing.Size(790, 37);
			this.pnlDemoNormal.TabIndex = 43;
			// 
			// picOK
			// 
			this.picOK.Image =PingBossMain.Properties.Resources.pb_normal_Big;
			this.picOK.Location = new System.Drawing.Point(0, 0);
			this.picOK.Margin = new System.Windows.Forms.Padding(0);
			this.picOK.Name = "picOK";
			this.picOK.Size = new System.Drawing.Size(25, 25);
			this.picOK.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picOK.TabIndex = 43;
			this.picOK.TabStop = false;
			// 
			// lblCheckItem
			// 
			this.lblCheckItem.Font = new System.Drawing.Font("宋体", 11F);
			this.lblCheckItem.Location = new System.Drawing.Point(25, 0);
			this.lblCheckItem.Margin = new System.Windows.Forms.Padding(0);
			this.lblCheckItem.Name = "lblCheckItem";
			this.lblCheckItem.Size = new System.Drawing.Size(515, 30);
			this.lblCheckItem.TabIndex = 0;
			this.lblCheckItem.Text = "【检查项1】：XXX检测项异常";
			// 
			// lblCheckItemLinkHelper
			// 
			this.lblCheckItemLinkHelper.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
			this.lblCheckItemLinkHelper.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.lblCheckItemLinkHelper.LinkColor = System.Drawing.Color.FromArgb(0,192,0);
			this.lblCheckItemLinkHelper.Location = new System.Drawing.Point(540, 0);
			this.lblCheckItemLinkHelper.Margin = new System.Windows.Forms.Padding(0);
			this.lblCheckItemLinkHelper.Name = "lblCheckItemLinkHelper";
			this.lblCheckItemLinkHelper.Size = new System.Drawing.Size(240, 30);
			this.lblCheckItemLinkHelper.TabIndex = 1;
			this.lblCheckItemLinkHelper.TabStop = true;
			this.lblCheckItemLinkHelper.Text = "(点击查看详情)";
			this.lblCheckItemLinkHelper.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// lblCheckItemSuggest
			// 
			this.lblCheckItemSuggest.Font = new System.Drawing.Font("宋体", 11F);
			this.lblCheckItemSuggest.Location = new System.Drawing.Point(30, 76);
			this.lblCheckItemSuggest.Margin = new System.Windows.Forms.Padding(30, 3, 3, 3);
			this.lblCheckItemSuggest.Name = "lblCheckItemSuggest";
			this.lblCheckItemSuggest.Size = new System.Drawing.Size(760, 65);
			this.lblCheckItemSuggest.TabIndex = 40;
			this.lblCheckItemSuggest.Text = ((string)(componentResourceManager.GetObject("lblCheckItemSuggest.Text")));
			// 
			// pnlDemoSuggest
			// 
			this.pnlDemoSuggest.Controls.Add(this.picSuggest);
			this.pnlDemoSuggest.Controls.Add(this.lblSuggestItem);
			this.pnlDemoSuggest.Controls.Add(this.lblSuggest1);
			this.pnlDemoSuggest.Controls.Add(this.lblSuggest2);
			this.pnlDemoSuggest.Controls.Add(this.lblSuggest3);
			this.pnlDemoSuggest.Controls.Add(this.lblSuggestHelper);
			this.pnlDemoSuggest.Location = new System.Drawing.Point(3, 147);
			this.pnlDemoSuggest.Name = "pnlDemoSuggest";
			this.pnlDemoSuggest.Size = new System.Drawing.Size(790, 110);
			this.pnlDemoSuggest.TabIndex = 44;
			// 
			// picSuggest
			// 
			this.picSuggest.Image = Resources.pb_suggest_Big;
			this.picSuggest.Location = new System.Drawing.Point(0, 0);
			this.picSuggest.Margin = new System.Windows.Forms.Padding(0);
			this.picSuggest.Name = "picSuggest";
			this.picSuggest.Size = new System.Drawing.Size(25, 25);
			this.picSuggest.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.picSuggest.TabIndex = 43;
			this.picSuggest.TabStop = false;
			// 
			// lblSuggestItem
			// 
			this.lblSuggestItem.Font = new System.Drawing.Font("宋体", 11F);
			this.lblSuggestItem.Location = new System.Drawing.Point(28, 5);
			this.lblSuggestItem.Margin = new System.Windows.Forms.Padding(3, 5, 0, 3);
			this.lblSuggestItem.Name = "lblSuggestItem";
			this.lblSuggestItem.Size = new System.Drawing.Size(732, 20);
			this.lblSuggestItem.TabIndex = 0;
			this.lblSuggestItem.Text = "【其他建议排查项】：";
			this.lblSuggestItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSuggest1
			// 
			this.lblSuggest1.Font = new System.Drawing.Font("宋体", 11F);
			this.lblSuggest1.Location = new System.Drawing.Point(30, 30);
			this.lblSuggest1.Margin = new System.Windows.Forms.Padding(30, 2, 3, 3);
			this.lblSuggest1.Name = "lblSuggest1";
			this.lblSuggest1.Size = new System.Drawing.Size(753, 20);
			this.lblSuggest1.TabIndex = 44;
			this.lblSuggest1.Text = "1.请检查所在网络能否正常联网";
			this.lblSuggest1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSuggest2
			// 
			this.lblSuggest2.Font = new System.Drawing.Font("宋体", 11F);
			this.lblSuggest2.Location = new System.Drawing.Point(30, 55);
			this.lblSuggest2.Margin = new System.Windows.Forms.Padding(30, 2, 3, 3);
			this.lblSuggest2.Name = "lblSuggest2";
			this.lblSuggest2.Size = new System.Drawing.Size(753, 20);
			this.lblSuggest2.TabIndex = 45;
			this.lblSuggest2.Text = "2.其他情况请联系客服400-000-0000提供支持";
			this.lblSuggest2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSuggest3
			// 
			this.lblSuggest3.AutoSize = true;
			this.lblSuggest3.Font = new System.Drawing.Font("宋体", 11F);
			this.lblSuggest3.Location = new System.Drawing.Point(30, 83);
			this.lblSuggest3.Margin = new System.Windows.Forms.Padding(30, 5, 0, 3);
			this.lblSuggest3.Name = "lblSuggest3";
			this.lblSuggest3.Size = new System.Drawing.Size(83, 15);
			this.lblSuggest3.TabIndex = 46;
			this.lblSuggest3.Text = "3.点击此处";
			this.lblSuggest3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblSuggestHelper
			// 
			this.lblSuggestHelper.AutoSize = true;
			this.lblSuggestHelper.Font = new System.Drawing.Font("宋体", 11F, System.Drawing.FontStyle.Bold);
			this.lblSuggestHelper.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.lblSuggestHelper.LinkColor = System.Drawing.Color.FromArgb(0,192,0);
			this.lblSuggestHelper.Location = new System.Drawing.Point(113, 83);
			this.lblSuggestHelper.Margin = new System.Windows.Forms.Padding(0, 5, 3, 3);
			this.lblSuggestHelper.Name = "lblSuggestHelper";
			this.lblSuggestHelper.Size = new System.Drawing.Size(103, 15);
			this.lblSuggestHelper.TabIndex = 47;
			this.lblSuggestHelper.TabStop = true;
			this.lblSuggestHelper.Text = "获取在线帮助";
			// 
			// btnTrayAgain
			// 
			this.btnTrayAgain.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTrayAgain.AutoEllipsis = true;
			this.btnTrayAgain.BackColor = System.Drawing.Color.DodgerBlue;
			this.btnTrayAgain.BottonActivatedColor = System.Drawing.Color.LimeGreen;
			this.btnTrayAgain.ButtonBusyBorderColor = System.Drawing.Color.DimGray;
			this.btnTrayAgain.ButtonClickColor = System.Drawing.Color.Green;
			this.btnTrayAgain.ButtonCornorRadius = 3;
			this.btnTrayAgain.ButtonFreeBorderColor = System.Drawing.Color.DimGray;
			this.btnTrayAgain.ButtonSelectedColor = System.Drawing.Color.LimeGreen;
			this.btnTrayAgain.ForeColor = System.Drawing.Color.Black;
			this.btnTrayAgain.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnTrayAgain.IsButtonFoucs = false;
			this.btnTrayAgain.Location = new System.Drawing.Point(558, 641);
			this.btnTrayAgain.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
			this.btnTrayAgain.Name = "btnTrayAgain";
			this.btnTrayAgain.Size = new System.Drawing.Size(125, 33);
			this.btnTrayAgain.TabIndex = 41;
			this.btnTrayAgain.Text = "重新检测";
			this.btnTrayAgain.Transparency = 50;
			this.btnTrayAgain.UseVisualStyleBackColor = false;
			this.btnTrayAgain.Click += new System.EventHandler(this.btnTrayAgain_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.Image = Resources.pb_success;
			this.pictureBox1.Location = new System.Drawing.Point(17, 10);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(81, 66);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 35;
			this.pictureBox1.TabStop = false;
			// 
			// FrmOnLineCheck_Step3_ResultShow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.AliceBlue;
			this.ClientSize = new System.Drawing.Size(846, 688);
			this.ControlBox = false;
			this.Controls.Add(this.btnTrayAgain);
			this.Controls.Add(this.pnlResultMain);
			this.Controls.Add(this.btnSuggest);
			this.Controls.Add(this.btnAll);
			this.Controls.Add(this.lblProcess);
			this.Controls.Add(this.lblTitle);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.seperatePanel2);
			this.Controls.Add(this.seperatePanel1);
			this.Controls.Add(this.btnClose);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmOnLineCheck_Step3_ResultShow";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "故障诊断";
			this.Load += new System.EventHandler(this.FrmOnLineCheck_Step3_ResultShow_Load);
			this.Shown += new System.EventHandler(this.FrmOnLineCheck_Step3_ResultShow_Shown);
			this.pnlResultMain.ResumeLayout(false);
			this.pnlDemoNormal.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picOK)).EndInit();
			this.pnlDemoSuggest.ResumeLayout(false);
			this.pnlDemoSuggest.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picSuggest)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
