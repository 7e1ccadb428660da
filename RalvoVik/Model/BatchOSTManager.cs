/*
 * Drives batch export, merge and join of mailbox data files listed in the main form's grid,
 * connecting a ReaderManager that scans source files to a WriterManager that writes the output.
 * The reader raises events for mailboxes, folders, items and folder completion. The handlers here
 * build the folder tree, filter items by date range, deleted state and the demo cap, pass the
 * remaining items to the writer, and add one report row per folder. MergeJoin must scan the
 * sources before MergePSTStart, which looks up each file's reader by path and each folder by path.
 * Progress, grid statuses and tree nodes are changed on the form's thread through Invoke.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using log4net;
using SysFramework.Tools;
using RalvoVik.Classes;
using RalvoVik.View;
using CDT;
using CDT.MailExaminerCommon;
using System.Threading.Tasks;
using CDT.Reader;
using CDT.Writer;
using CDT.SysMessagingItems;
using SysStartUpHelper;
using PrinoVexReport;
using BelteNia;

namespace RalvoVik.Model
{
	/// <summary>
	/// Its fields carry state from one reader callback to the next, such as the current folder
	/// path, the demo counter and the folder maps, so its methods depend on the order the reader
	/// raises events.
	/// </summary>
	public class BatchOSTManager
	{
		private string CLASS_NAME = "OSTManager";
		public static ILog m_objLogFile = LogManager.GetLogger("OSTManager");

		/// <summary>
		/// Replaced in the constructor by a manager bound to this instance and the form; the events
		/// are registered on that replacement, not on this first object.
		/// </summary>
		public ReaderManager m_objReaderManager = new ReaderManager();

		public WriterManager m_objWriterManager = null;
		public delegate void updateTreeSubNodeView(string treenode);
		MainForm m_objMainForm = null;
		public delegate void AllowSortingAfterExport();
		public delegate void updateTreeView();
		private Folder m_objFoundFolder = null;

		public ReportDetails ExportReport = null;
		public ReportDetails FailedReport = null;
		public ReportDetails LongPathReport = null;
		public ReportDetails DuplicateItemsReport = null;

		public PrinoVexReport.IReport m_obj_report = null;

		public PrinoVexReport.IReport m_obj_duplicateReport = null;

		public string m_FileNameReport = "";
		public delegate void ButtonEnabling();
		public delegate void ButtonEnablingAfterDrivefull();
		public delegate void UpdateMergedPSTInfo();
		public delegate void DisplayCalCount(int iCalCount);
		public delegate void DisplayPercent(long percent);
		public ArrayList m_SourceFilePaths = new ArrayList();

		public ArrayList ExportedFolderList = new ArrayList();
		public ImageList m_ImageList = null;

		//To declare events
		public delegate void m_DeleUpdatePer();
		public event m_DeleUpdatePer m_eveUpdatePer;
		public delegate void m_DeleUpdatePer1();
		public event m_DeleUpdatePer1 m_eveUpdatePer1;
		public delegate void m_DelUpdtRow();
		public event m_DelUpdtRow m_eveUpdateRow;
		public delegate void m_DelSetRowCompleted();
		public event m_DelSetRowCompleted m_eveSetRowCompleted;
		public event DisplayCalCount EventCalCount;
		public event UpdateMergedPSTInfo EventUpdateMergedPSTInfo;



		//To display merge and join pst.
		public TreeNode m_objMergePSTRootNode = null;
		public TreeNode m_objChildNode = null;
		public TreeNode m_mainRootNode = null;
		public ArrayList m_folderLists = new ArrayList();

		public delegate void MergePSTAddRootNode(TreeNode 
			p_objRootNode, string p_folderName, string p_parent, int p_folderItemCount);



		//  for MergePST
		public delegate void MergePSTTreeView(string p_strNodeText, TreeNode p_objRootNode, ArrayList subFolderList, long l_lngTotalItems);



		public delegate void Mergenode(string p_foldername,
			int p_foldertype, TreeNode p_TreeNode,
			string p_parentPath, string p_childPath, int p_itemCount);


		public bool m_bIsNewRootNode = false;

		public delegate void AddMainNode(string p_rootname);

		public bool m_IsDemoVersion = false;

		/// <summary>
		/// Static, so every BatchOSTManager instance shares one progress value; CalculatePercentage
		/// and the stop and scan-complete paths write it, and UpdatePer reads it to set the bar.
		/// </summary>
		public static float m_iPercentage = 0;
		/// <summary>
		/// Share of progress reached by earlier files; JoinPST copies m_iPercentage here after each
		/// file so the next file's percentage is added on top.
		/// </summary>
		public float m_completedPercentage = 0;
		/// <summary>
		/// Starts at -1, so the first mailbox found brings it to 0.
		/// </summary>
		public int mailboxCnt = -1;

		private int m_CountFile = 0;
		public int fileCount = 0;
		/// <summary>
		/// Zero-based index of the file being processed: Export sets it to m_CountFile - 1, and
		/// updateMailsCount writes only to the grid row with this index.
		/// </summary>
		private int m_FileCount = 0;

		private int m_ConventionIndex = 0;

		/// <summary>
		/// Item cap per folder in demo mode: item handlers forward an item only while m_DemoCount
		/// has not passed this value, and the completion handler sets the count back to 0 at each
		/// folder.
		/// </summary>
		private int m_DemoVersion = 15;
		private int m_DemoCount = 0;
		/// <summary>
		/// True while RunDuplicatePrepass reads folders; the completion handler then only resets
		/// the demo count and adds no report row.
		/// </summary>
		private bool m_bDuplicatePrepass = false;
		private int m_JoinedFolderCount = 0;
		/// <summary>
		/// Folders handled so far in this run; the completion handler divides it by
		/// m_ScannedFolderPaths.Count for progress, and MergePSTStart's finally sets it back to 0.
		/// </summary>
		private int m_FolderCompleted = 0;
		private float m_percentage_Completed = 0;

		private int m_RowCount = 0;
		private int m_GridViewFileCnt = 0;
		private int m_NoOfOSTFile = 0;
		/// <summary>
		/// Row that StopProcess marks "Stopped" in merge mode and JoinPST marks "Completed";
		/// JoinPST sets it to m_NoOfOSTFile - 1.
		/// </summary>
		private int m_FileRowIndex = 0;
		public int m_TotalDuplicateCnt = 0;

		/// <summary>
		/// Result of the reader's StopProcess; while it is false, a percentage of exactly 100 still
		/// triggers the bar update in the percentage methods.
		/// </summary>
		private bool m_ISResult = false;
		/// <summary>
		/// Set when the reader reports scan completion; StopProcess does nothing once it is true.
		/// </summary>
		private bool m_ScanComplete = false;
		public bool m_IsReadrComplete = false;
		/// <summary>
		/// Set by StopProcess; while true, Export skips reader and writer setup, GetFolderItems
		/// leaves its folder loop, JoinPST breaks and the duplicate pre-pass stops.
		/// </summary>
		public bool m_ProcessStopped = false;

		public string m_SrcPath = null;
		public string m_DestPath = null;
		private string m_FileName = null;
		private string m_NamingConvention = null;

		private string m_ExportTypeAs = null;
		private string m_ArrayFileNames = null;
		public string m_SourceFilename = null;

		/// <summary>
		/// Status written into new report rows; UpdateRow switches it to "Stopped" once Stop is
		/// clicked, and no code here sets it back.
		/// </summary>
		public string m_Status = "In Progress";
		internal ExportedPSTDetails m_objExportedPSTDetails = null;
		public string m_currentFolderPath = string.Empty;

		public string mailboxName;
		public bool m_bIsMerge;
		public bool m_bJoin;
		public bool scanStop;
		/// <summary>
		/// Date ranges for mail filtering: each row holds a start DateTime in column 0 and an end
		/// in column 1. MergePSTStart replaces it with the table it is given, and an empty table
		/// lets every mail through.
		/// </summary>
		public DataTable dateRangetd = new DataTable();
		public string m_destinationPath;

		/// <summary>
		/// The ReaderManager from the field initializer is replaced first and the events are then
		/// registered, so the handlers attach to the manager that is used; the writer is created
		/// last and also receives this instance and the form.
		/// </summary>
		public BatchOSTManager(MainForm p_objMainForm, bool p_IsDemoVersion)
		{
			m_objMainForm = p_objMainForm;
			m_IsDemoVersion = p_IsDemoVersion;
			m_objReaderManager = new ReaderManager(this, m_objMainForm);
			RegisterReaderMgrEvents();
			m_objWriterManager = new WriterManager(this, m_objMainForm);
		}


		#region Export
		/// <summary>
		/// The scan-complete handler is removed before it is added for each row, so it is attached
		/// once however many rows or Export calls there are.
		/// </summary>
		public void Export(string p_ExportType, string p_NamingConvntn, string p_DestPath, int p_ConvntnIndex)
		{
			string CURR_METH_NAME = "Export";
			m_CountFile = 0;
			int f_IntFolder = 0;
			m_ISResult = false;
			m_ScanComplete = false;
			m_ProcessStopped = false;
			m_ExportTypeAs = p_ExportType;
			bool m_ProcessedStatus = false;
			m_objLogFile.Error("<--- Export Started --->");
			// Column sorting on the export grid is turned off through Invoke, which happens only
			// when Export runs off the form's thread.
			if (m_objMainForm.dataGridView_DisplayExport.InvokeRequired)
			{
				m_objMainForm.dataGridView_DisplayExport.Invoke(new ButtonEnabling(ButtonSettings));
			}

			int i_cnt = m_objMainForm.dataGridView_Display.Rows.Count;
			string[] fileNameArrays = new string[i_cnt];
			List<string> fileNamesarray = new List<string>();
			// f_rowCount counts repeats of each source path: the first row with a path stores 0
			// and each later row adds 1, so a path listed three times ends at 2; rowCount keeps
			// the same count as text.
			System.Collections.Generic.Dictionary<string, int> f_rowCount = new System.Collections.Generic.Dictionary<string, int>();
			System.Collections.Generic.Dictionary<string, string> rowCount = new System.Collections.Generic.Dictionary<string, string>();
			try
			{
				// read pst from datagridview
				// take the path from grid view
				// start the process
				foreach (DataGridViewRow currentRow in m_objMainForm.dataGridView_Display.Rows)
				{
					// Cell 1 holds the source path; a row whose cell is null throws here, the
					// outer catch logs it, and the finally still releases the writer.
					if (f_rowCount.ContainsKey(currentRow.Cells[1].Value.ToString()))
					{
							f_rowCount[(currentRow.Cells[1].Value.ToString())] = f_rowCount[(currentRow.Cells[1].Value.ToString())] + 1;
							// Keeps the column-1 key's count as text as well.
							rowCount[currentRow.Cells[1].Value.ToString()] = f_rowCount[currentRow.Cells[1].Value.ToString()].ToString();
					}
					else
					{
						f_rowCount.Add(currentRow.Cells[1].Value.ToString(), 0);
					}
					m_ProcessedStatus = false;
					f_IntFolder = 0;

					// m_CountFile is one-based for this call while m_FileCount becomes the
					// zero-based index of the same row; the third row gives 3 and 2.
					m_CountFile = m_CountFile + 1;
					m_RowCount = m_RowCount + 1;
					m_FileCount = m_CountFile - 1;
					m_DestPath = p_DestPath;

					m_SrcPath = (string)currentRow.Cells[1].Value;
					m_NamingConvention = p_NamingConvntn;

					m_ConventionIndex = p_ConvntnIndex;
					m_FileName = Path.GetFileName(m_SrcPath);
					string fileName = m_FileName;
					m_GridViewFileCnt++;
					int start_row = f_rowCount[currentRow.Cells[1].Value.ToString()];

					// Pauses one second before each row is processed.
					Thread.Sleep(1000);
					// get the writer and reader
					if (!m_ProcessStopped)
					{
						// A report row for this file is added on the form's thread before the
						// writer and reader are set up.
						if (m_objMainForm.dataGridView_DisplayExport.InvokeRequired)
						{
							m_objMainForm.dataGridView_DisplayExport.Invoke(new m_DelUpdtRow(UpdateRow));
						}

						// The writer is set up before GetReader, so the item handlers, which
						// forward to m_objWriterManager, find this row's writer.
						m_objWriterManager.GetWriter(p_ExportType, m_SrcPath, p_DestPath, m_NamingConvention, m_ConventionIndex);
						m_objReaderManager.GetReader(m_SrcPath, m_DestPath);
					}
					m_objReaderManager.eveScanComplete -= new ReaderManager.ScanComplete(m_objReaderManager_eveScanComplete);
					m_objReaderManager.eveScanComplete += new ReaderManager.ScanComplete(m_objReaderManager_eveScanComplete);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
			finally
			{
				// Runs once after the loop on whichever writer the last row set up, also when an
				// exception ended the loop early.
				m_objWriterManager.m_IWriterObj.Release();
			}
		}
		#endregion

		/// <summary>
		/// Makes every export-grid column unsortable while the export runs; SortAfterExport turns
		/// automatic sorting back on.
		/// </summary>
		public void ButtonSettings()
		{
			foreach (DataGridViewColumn col in m_objMainForm.dataGridView_DisplayExport.Columns)
			{
				m_objMainForm.dataGridView_DisplayExport.Columns[col.Name].SortMode =
										DataGridViewColumnSortMode.NotSortable;
			}
		}

		#region m_objReaderManager_eveScanComplete
		/// <summary>
		/// Marks the scan complete and forces the percentage to 100, but only when called off the
		/// form's thread and the bar is not already at 100; a call on the form's thread changes
		/// nothing.
		/// </summary>
		private void m_objReaderManager_eveScanComplete()
		{
			string CURR_METH_NAME = "m_objReaderManager_eveScanComplete";
			try
			{
				if (!m_ProcessStopped)
				{
					if (m_objMainForm.progressBar_ExportReport.Value != 100)
					{
						if (m_objMainForm.progressBar_ExportReport.InvokeRequired)
						{
							m_ScanComplete = true;
							m_iPercentage = 100;
							m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(UpdatePer));
						}
					}
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}
		#endregion m_objReaderManager_eveScanComplete


		/// <summary>
		/// Folders of the mailbox being scanned, keyed by folder ID; cleared at each mailbox found
		/// and read by GetFolderItems to find a folder's parent.
		/// </summary>
		public Dictionary<string, Folder> m_FolderInfo = new Dictionary<string, Folder>();
		/// <summary>
		/// Folders keyed by their path with the outer backslashes and "IPMRoot\" removed; the
		/// merge, join and pre-pass loops look folders up here by the selected paths.
		/// </summary>
		public Dictionary<string, Folder> m_FolderList = new Dictionary<string, Folder>();
		/// <summary>
		/// Distinct scanned folder paths in the order they were found; its count is the divisor for
		/// per-folder progress.
		/// </summary>
		public ArrayList m_ScannedFolderPaths = new ArrayList();
		public Dictionary<int, string> m_FileInfo = new Dictionary<int, string>();
		#region Folder Events

		/// <summary>
		/// Walks m_FolderInfo in enumeration order and asks the reader for each folder's items. In
		/// join mode it first adds a tree node under the parent folder's node, or under the
		/// mailbox's node when the parent ID is not in the map. Exceptions inside the join branch
		/// are logged per folder and the loop goes on.
		/// </summary>
		public void GetFolderItems()
		{
			string CURR_METH_NAME = "GetFolderItems";
			Folder f_folderObj = null;
			// The demo joins the first folders of each file, so each file counts afresh.
			m_JoinedFolderCount = 0;
			try
			{
				foreach (Folder objFolder in m_FolderInfo.Values)
				{
					// Counted before the stop and exclusion checks, so skipped folders still
					// advance progress.
					m_FolderCompleted = m_FolderCompleted + 1;
					if (m_ProcessStopped)
					{
						break;
					}
					// The add tab's "Exclude Deleted Items" leaves that folder out, as the merge's folder loop does.
					if (m_objWriterManager.m_bExcludeDeletedItems && objFolder.m_folderPath.Contains(MessageClass.DeletedItems))
					{
						continue;
					}
					if (m_objWriterManager.m_bJoin)
					{
						try
						{
							// In the join demo only folders with at least one item count; the
							// third such folder sets progress to 100 and ends the loop before its
							// items are read.
							if (objFolder.FolderItemCount >= 1)
								m_JoinedFolderCount = m_JoinedFolderCount + 1;
							if (m_objWriterManager.m_bJoin && m_IsDemoVersion)
							{
								if (m_JoinedFolderCount > 2)
								{
									CalculatePercentage(100);
									break;
								}
							}

							// i selects the node image in addtoTreeView: each folder type maps to
							// a code from 0 to 5, several types share a code, and an unlisted type
							// keeps 0.
							int i = 0;
							switch (objFolder.m_FolderType)
							{
								case FolderType.INBOX:
									i = 0;
									break;
								case FolderType.CALENDAR:
									i = 1;
									break;
								case FolderType.CONTACTS:
									i = 2;
									break;
								case FolderType.DELETEDITEMS:
									i = 3;
									break;
								case FolderType.DRAFTS:
									i = 4;
									break;
								case FolderType.JOURNAL:
									i = 5;
									break;
								case FolderType.OTHER_FOLDERS:
									i = 2;
									break;
								case FolderType.SENTITEMS:
									i = 0;
									break;
								case FolderType.STICKY_NOTES:
									i = 0;
									break;
							}
							//Create Root node for every folder.
							string parentNode = m_DestPath.Substring(m_DestPath.LastIndexOf(Path.DirectorySeparatorChar));
							parentNode = parentNode.TrimStart('\\');
							if (m_FolderInfo.ContainsKey(objFolder.m_parentFolderID))
							{
								m_FolderInfo.TryGetValue(objFolder.m_parentFolderID, out f_folderObj);
								if (f_folderObj != null)
								{
									// Both paths get the destination name as prefix and lose any
									// trailing backslash; addNodesToTreeView compares the parent
									// path with node Tags to find where the new node goes.
									addNodesToTreeView(objFolder.m_strFolderName, i, parentNode + "\\" + f_folderObj.m_folderPath.TrimEnd('\\'), parentNode + "\\" + objFolder.m_folderPath.TrimEnd('\\'), objFolder.FolderItemCount);
								}
							}
							else
							{
								// The mailbox name is taken without its extension, if it has one.
								string parentname = parentNode + "\\" + Path.GetFileNameWithoutExtension(objFolder.m_strMailboxName);
								addNodesToTreeView(objFolder.m_strFolderName, i, parentname, parentNode + "\\" + objFolder.m_folderPath.TrimEnd('\\'), objFolder.FolderItemCount);
							}
							// Set before the items are read because the completion handler takes
							// the report row's folder path from it.
							m_currentFolderPath = objFolder.m_folderPath;
							m_objReaderManager.m_objIReader2.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, objFolder.m_objFolderID);
						}
						catch (ArgumentException p_objEx)
						{
							m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
						}
						catch (Exception p_objEx)
						{
							m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
						}
					}
					else
					{
						// Outside join mode no tree node is added; only the folder path is
						// recorded and the items are read.
						m_currentFolderPath = objFolder.m_folderPath;
						m_objReaderManager.m_objIReader2.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, objFolder.m_objFolderID);
					}
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Runs on the form's thread: appends a row with the current report file name, two zero
		/// counts and the status text.
		/// </summary>
		private void UpdateRow()
		{
			string CURR_METH_NAME = "UpdateRow";
			try
			{
				if (m_objMainForm.IsStopCliked)
				{
					m_Status = "Stopped";
				}
				m_objMainForm.dataGridView_ExportDisplyReport.Rows.Add(m_FileNameReport, 0, 0, m_Status);
				m_objMainForm.dataGridView_ExportDisplyReport.Refresh();
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}
		/// <summary>
		/// Marks the row at index fileCount as Completed unless Stop was clicked; an index past the
		/// last row throws and is logged.
		/// </summary>
		private void SetRowCompleted()
		{
			string CURR_METH_NAME = "SetRowCompleted";
			try
			{
				if (!m_objMainForm.IsStopCliked)
				{
					m_objMainForm.dataGridView_ExportDisplyReport.Rows[fileCount].Cells[3].Value = "Completed";
					m_objMainForm.dataGridView_ExportDisplyReport.Refresh();
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Shows the output path and a report folder named Report beside it; "D:\out\merged.pst"
		/// gives "D:\out\Report". Any exception here is ignored.
		/// </summary>
		private void UpdateMergedPSTDetails()
		{
			try
			{
				m_objMainForm.grpBox_ExportReport.Visible = true;
				m_objMainForm.lbl_MergedPSTPath.Visible = true;
				m_objMainForm.lnklbl_MergedPSTPathvalue.Visible = true;
				m_objMainForm.lnklbl_MergedPSTPathvalue.Text = m_DestPath;
				m_objMainForm.lbl_ReportPath.Visible = true;
				m_objMainForm.lnklbl_ReportPathvalue.Visible = true;
				m_objMainForm.lnklbl_ReportPathvalue.Text = Path.GetDirectoryName(m_DestPath) + "\\" + "Report";
			}
			catch (Exception p_objEx)
			{

			}
		}


		#endregion Folder Events

		#region RegisterReaderMgrEvents()
		/// <summary>
		/// Each handler is removed before it is added, so repeated calls leave one subscription per
		/// event.
		/// </summary>
		private void RegisterReaderMgrEvents()
		{
			string CURR_METH_NAME = "RegisterReaderMgrEvents";
			try
			{
				if (m_objReaderManager != null)
				{
					m_objReaderManager.eveCalFound -= m_objReaderManager_eveCalFound;
					m_objReaderManager.eveCalFound += m_objReaderManager_eveCalFound;

					m_objReaderManager.eveContFound -= m_objReaderManager_eveContFound;
					m_objReaderManager.eveContFound += m_objReaderManager_eveContFound;

					m_objReaderManager.eveDistListFound -= m_objReaderManager_eveDistListFound;
					m_objReaderManager.eveDistListFound += m_objReaderManager_eveDistListFound;

					m_objReaderManager.eveFolderFound -= m_objReaderManager_eveFolderFound;
					m_objReaderManager.eveFolderFound += m_objReaderManager_eveFolderFound;

					m_objReaderManager.eveFolderItemsCompletion -= m_objReaderManager_eveFolderItemsCompletion;
					m_objReaderManager.eveFolderItemsCompletion += m_objReaderManager_eveFolderItemsCompletion;

					m_objReaderManager.eveJrnlFound -= m_objReaderManager_eveJrnlFound;
					m_objReaderManager.eveJrnlFound += m_objReaderManager_eveJrnlFound;

					m_objReaderManager.eveMailBoxFound -= m_objReaderManager_eveMailBoxFound;
					m_objReaderManager.eveMailBoxFound += m_objReaderManager_eveMailBoxFound;

					m_objReaderManager.eveMailFound -= m_objReaderManager_eveMailFound;
					m_objReaderManager.eveMailFound += m_objReaderManager_eveMailFound;

					m_objReaderManager.eveNotesFound -= m_objReaderManager_eveNotesFound;
					m_objReaderManager.eveNotesFound += m_objReaderManager_eveNotesFound;

					m_objReaderManager.eveTskFound -= m_objReaderManager_eveTskFound;
					m_objReaderManager.eveTskFound += m_objReaderManager_eveTskFound;
				}

			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		#endregion RegisterReaderMgrEvents()

		/// <summary>
		/// Adds one report row per folder in the column order set by InitailizeExportReportDetails,
		/// then zeroes the writer's counters so each row counts only its own folder.
		/// </summary>
		private void m_objReaderManager_eveFolderItemsCompletion(ClsFolderCompletion p_ClsFolderCompletion)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveFolderItemsCompletion";
			try
			{
				// A counting pre-pass reads the folders once more: it starts each folder's demo
				// count afresh but adds no report row.
				if (m_bDuplicatePrepass)
				{
					m_DemoCount = 0;
					return;
				}
				// Created at the first completed folder of each file, because MergePSTStart and
				// JoinPST set ExportReport to null for each file.
				if (ExportReport == null)
					InitailizeExportReportDetails(m_FileNameReport, m_objMainForm.m_ReportDestPath);
				List<string> reportValues = new List<string>();
				reportValues.Add(m_currentFolderPath.TrimStart('\\'));
				reportValues.Add(p_ClsFolderCompletion.m_uiFolderItemsCnt.ToString());
				reportValues.Add(m_objWriterManager.m_MailCnt.ToString());
				reportValues.Add(m_objWriterManager.m_CalCount.ToString());
				reportValues.Add(m_objWriterManager.m_ConCount.ToString());
				reportValues.Add(m_objWriterManager.m_DistListCnt.ToString());
				reportValues.Add(m_objWriterManager.m_JournalCnt.ToString());
				reportValues.Add(m_objWriterManager.m_TaskCnt.ToString());
				reportValues.Add(m_objWriterManager.m_NoteCnt.ToString());
				reportValues.Add(m_objWriterManager.m_FailCnt.ToString());
				reportValues.Add(m_objWriterManager.m_FolderDuplicateCnt.ToString());
				m_obj_report.AddDetails(ExportReport, reportValues);
				m_objWriterManager.m_MailCnt = 0;
				m_objWriterManager.m_ConCount = 0;
				m_objWriterManager.m_CalCount = 0;
				m_objWriterManager.m_TaskCnt = 0;
				m_objWriterManager.m_NoteCnt = 0;
				m_objWriterManager.m_JournalCnt = 0;
				m_objWriterManager.m_DistListCnt = 0;
				m_objWriterManager.m_FolderDuplicateCnt = 0;
				m_objWriterManager.m_FailCnt = 0;
				m_DemoCount = 0;
				// Progress equals completed folders divided by the number of distinct scanned
				// paths. For example, 3 of 12 folders gives 25. If m_ScannedFolderPaths is empty, float
				// division gives Infinity or NaN rather than throwing.
				m_percentage_Completed = (float)m_FolderCompleted / (float)m_ScannedFolderPaths.Count * 100;
				CalculatePercentage(m_percentage_Completed);

			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Deleted notes are not forwarded. m_DemoCount counts every item of any type in the
		/// current folder, deleted ones included, so in demo mode the sixteenth item onward is
		/// dropped; the join and non-join branches apply the same cap.
		/// </summary>
		private void m_objReaderManager_eveNotesFound(NoteItem p_objNote)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveNotesFound";
			try
			{
				m_DemoCount++;
				if (m_IsDemoVersion)
				{
					if (m_objWriterManager.m_bJoin)
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var noteItem = p_objNote;
							if (!noteItem.IsDeleted)
								m_objWriterManager.EveNoteFound(noteItem);
						}
					}
					else
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var noteItem = p_objNote;
							if (!noteItem.IsDeleted)
								m_objWriterManager.EveNoteFound(noteItem);
						}
					}
				}
				else
				{
					var noteItem = p_objNote;
					if (!noteItem.IsDeleted)
						m_objWriterManager.EveNoteFound(noteItem);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}
		#region MailBoxEvents

		/// <summary>
		/// The folder-map clear runs on the calling thread before the re-invoke, so a call from a
		/// worker thread clears it twice. mailboxCnt is counted after the re-invoke, once a mailbox.
		/// </summary>
		private void m_objReaderManager_eveMailBoxFound(Object p_obj)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveMailBoxFound";
			try
			{
				m_FolderInfo.Clear();
				Mailbox f_objMailBoxObj = (Mailbox)p_obj;
				if (m_objMainForm.tveFolderList.InvokeRequired)
				{
					m_objMainForm.tveFolderList.Invoke(new ReaderManager.MailboxFound(m_objReaderManager_eveMailBoxFound), new object[] { p_obj });
					return;
				}
				mailboxCnt++;
				try
				{
					TagProperties f_objTag = new TagProperties();
					f_objTag.ParentID = f_objMailBoxObj.m_objMailboxID.m_strMailboxID;
					f_objTag.Path = f_objMailBoxObj.m_strMailboxName;
					f_objTag.Name = f_objMailBoxObj.m_objMailboxID.m_strMailboxID;
					TreeNode childNodes = null;
					// The first mailbox creates a checked "Root" node; each mailbox node goes
					// under Nodes[0] and is named by its mailbox ID, the key folder nodes later
					// search for.
					if (m_objMainForm.tveFolderList.Nodes.Count == 0)
					{
						childNodes = new TreeNode("Root");
						childNodes.Name = "101";
						childNodes.Checked = true;
						m_objMainForm.tveFolderList.Nodes.Add(childNodes);
					}
					TreeNode f_objMailboxNode = m_objMainForm.tveFolderList.Nodes[0];
					childNodes = new TreeNode(f_objMailBoxObj.m_strMailboxName);
					childNodes.Name = f_objMailBoxObj.m_objMailboxID.m_strMailboxID;
					childNodes.Tag = f_objTag;
					childNodes.Checked = true;
					f_objMailboxNode.Nodes.Add(childNodes);
					m_objMainForm.tveFolderList.Nodes[0].Expand();
					m_objMainForm.tveFolderList.Nodes[0].ExpandAll();
				}
				catch (Exception ex)
				{

				}
				// An empty name keeps the earlier mailboxName, which addMainRootNode and
				// addMainSubNode compare against.
				if (!string.IsNullOrEmpty(f_objMailBoxObj.m_strMailboxName))
				{
					mailboxName = f_objMailBoxObj.m_strMailboxName;
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		//fetching node and subnodes from source pst
		public TreeNode m_ParentNode;
		/// <summary>
		/// Adds a top-level node and makes it the start node that addSubFolders walks down from.
		/// </summary>
		public void addRootNode(string p_RootNode)
		{
			m_ParentNode = m_objMainForm.tveFolderList.Nodes.Add(p_RootNode);
		}
		/// <summary>
		/// Splits a backslash path and walks down from m_ParentNode, reusing a child whose text
		/// equals the segment and adding a new node otherwise; "Inbox\Work" under an existing
		/// "Inbox" adds only "Work". Empty segments from leading, trailing or doubled backslashes
		/// are skipped. With m_ParentNode null, the first segment throws and is logged.
		/// </summary>
		public void addSubFolders(string strfolder, bool IsPrevChecked)
		{
			string[] TypeAndPath = strfolder.Split('\\');
			TreeNode currentNode = m_ParentNode;
			try
			{
				foreach (string objitem in TypeAndPath)
				{
					if (string.IsNullOrEmpty(objitem))
					{
						continue;
					}

					TreeNode nodePosition = new TreeNode(objitem);
					nodePosition.Text = objitem;
					if (NodeExists(currentNode, objitem))
					{
						for (int i = 0; i < currentNode.Nodes.Count; i++)
						{
							if (currentNode.Nodes[i].Text == objitem)
							{
								currentNode = currentNode.Nodes[i];
								break;
							}
						}
					}
					else
					{
						TreeNode node = new TreeNode(objitem);
						node.Checked = IsPrevChecked;
						int index = currentNode.Nodes.Add(node);
						node = currentNode.Nodes[index];

						// A new node takes its parent's image key when the path has more than one
						// segment.
						if (string.IsNullOrEmpty(node.ImageKey))
						{
							if (TypeAndPath.Length > 1)
							{
								node.ImageKey = currentNode.ImageKey;
								node.SelectedImageKey = node.ImageKey;
							}
							else
							{
								node.SelectedImageKey = node.ImageKey;
							}

						}
						currentNode = node;
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(ex.Message);
				m_objLogFile.Error(ex.StackTrace);
			}
		}
		/// <summary>
		/// Compares only the direct children's Text, case-sensitively, and returns at the first
		/// match.
		/// </summary>
		public bool NodeExists(TreeNode parentNode, string key)
		{
			int count = 0;
			foreach (TreeNode node in parentNode.Nodes)
			{
				count++;
				if (node.Text == key)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The folder is stored in the maps on the calling thread before the call is repeated on
		/// the form's thread; on that second pass its ID is already present, so each folder is
		/// stored once.
		/// </summary>
		private void m_objReaderManager_eveFolderFound(Object p_obj)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveFolderFound";
			try
			{
				m_objFoundFolder = (Folder)p_obj;

				// "\IPMRoot\Inbox\" becomes "IPMRoot\Inbox" and then "Inbox". Paths containing the
				// view or search-root names return before any map or tree change.
				string FolderPath = m_objFoundFolder.m_folderPath.Trim('\\');
				if (FolderPath.Contains("IPMRoot\\"))
				{
					FolderPath = FolderPath.Replace("IPMRoot\\", "").Trim();
				}
				if (FolderPath.Contains("IPM_COMMON_VIEWS") || FolderPath.Contains("IPM_VIEWS") || FolderPath.Contains("Search Root"))
					return;
				if (!(m_FolderInfo.ContainsKey(m_objFoundFolder.m_objFolderID.m_strFolderID)))
				{
					m_FolderInfo.Add(m_objFoundFolder.m_objFolderID.m_strFolderID, m_objFoundFolder);
					// A second folder ID with the same trimmed path stays in m_FolderInfo but is
					// not added to the path list or to m_FolderList, so m_FolderList.Add does not
					// meet the same key twice.
					if (!m_ScannedFolderPaths.Contains(FolderPath))
					{
						m_ScannedFolderPaths.Add(FolderPath);
						m_FolderList.Add(FolderPath, m_objFoundFolder);
					}
						
				}


				if (m_objMainForm.tveFolderList.InvokeRequired)
				{
					m_objMainForm.tveFolderList.Invoke(new ReaderManager.FolderFound(m_objReaderManager_eveFolderFound), new object[] { m_objFoundFolder });
					return;
				}
				try
				{
					Folder folderInfo = m_objFoundFolder;
					TagProperties f_objTag = new TagProperties();
					f_objTag.FolderID = folderInfo.m_objFolderID;
					f_objTag.ParentID = folderInfo.m_parentFolderID;
					f_objTag.Path = folderInfo.m_folderPath;
					f_objTag.Name = folderInfo.m_strFolderName;
					TreeNode childNode = null;
					// With an empty tree the folder becomes the first top-level node, labelled
					// with its mailbox name.
					if (m_objMainForm.tveFolderList.Nodes.Count == 0)
					{
						childNode = new TreeNode(m_objFoundFolder.m_strMailboxName);
						childNode.Name = f_objTag.FolderID.m_strFolderID;
						childNode.Tag = f_objTag;
						childNode.Checked = true;
						m_objMainForm.tveFolderList.Nodes.Add(childNode);
					}
					else
					{
						// Searches the whole tree under Nodes[0] for nodes named by the parent ID.
						// With 2 to 10 matches the last one becomes the parent, and with 1 or more
						// than 10 the first; with none, nothing is added.
						TreeNode[] f_ParentNode = m_objMainForm.tveFolderList.Nodes[0].Nodes.Find(f_objTag.ParentID.ToString(), true);
						if (f_ParentNode.Length > 0)
						{
							if (f_ParentNode.Length == 2)
							{
								TreeNode f_objParentNode = f_ParentNode[1];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 3)
							{
								TreeNode f_objParentNode = f_ParentNode[2];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 4)
							{
								TreeNode f_objParentNode = f_ParentNode[3];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 5)
							{
								TreeNode f_objParentNode = f_ParentNode[4];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 6)
							{
								TreeNode f_objParentNode = f_ParentNode[5];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 7)
							{
								TreeNode f_objParentNode = f_ParentNode[6];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 8)
							{
								TreeNode f_objParentNode = f_ParentNode[7];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 9)
							{
								TreeNode f_objParentNode = f_ParentNode[8];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else if (f_ParentNode.Length == 10)
							{
								TreeNode f_objParentNode = f_ParentNode[9];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
							else
							{
								TreeNode f_objParentNode = f_ParentNode[0];
								childNode = new TreeNode(f_objTag.Name);
								childNode.Name = f_objTag.FolderID.m_strFolderID;
								childNode.Tag = f_objTag;
								childNode.ImageKey = m_objMainForm.imlTreeIconss.Images.Keys[0];
								childNode.Checked = true;
								f_objParentNode.Nodes.Add(childNode);
							}
						}
						// Expanding happens only when the tree already had nodes.
						m_objMainForm.tveFolderList.Nodes[0].ExpandAll();
					}
				}
				catch (Exception p_objEx)
				{
					m_objLogFile.Error(CLASS_NAME + "-->" + CURR_METH_NAME, p_objEx);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}
		public void createSubNode(TreeNode mainRootnode, Folder p_folderobj)
		{

			try
			{
				string[] split = new string[] { "\\" };
				string parentfolderPath = "\\";
				string folderPath = "\\";
				string[] currentSplitPath = p_folderobj.m_folderPath.Split(split, StringSplitOptions.RemoveEmptyEntries);
				int count = 0;
				TreeNode temp = mainRootnode;
				foreach (string ff in currentSplitPath)
				{
					//Searching for Mailbox name in current Node
					if (ff.Equals(temp.Text))
					{
						continue;
					}
					TreeNode subnode = new TreeNode(ff);
					subnode.Tag = ff;
				}
			}
			catch (Exception ex)
			{

			}
		}
		#endregion MailBoxEvents

		#region Item type events

		private void m_objReaderManager_eveMailFound(Object p_obj)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveMailFound";
			try
			{
				bool isDateInRange = false;
				Mail mailItem = (Mail)p_obj;

				if (dateRangetd.Rows.Count > 0)
				{
					foreach (DataRow row in dateRangetd.Rows)
					{
						DateTime f_FromDate = (DateTime)row.ItemArray[0];
						DateTime f_ToDate = (DateTime)row.ItemArray[1];
						if ((f_FromDate <= mailItem.SentOn.Date && f_ToDate >= mailItem.SentOn.Date))
						{
							isDateInRange = true;
							break;
						}
						else
						{
							isDateInRange = false;
						}
					}
				}

				if ((isDateInRange || dateRangetd.Rows.Count == 0))
				{
					m_DemoCount++;
					if (m_IsDemoVersion)
					{
						if (m_objWriterManager.m_bIsMerge)
						{
							if (!(m_DemoCount > m_DemoVersion))
							{
								var mail = (Mail)p_obj;
								if (!mail.IsDeleted)
									m_objWriterManager.EveMailFound(p_obj);
							}
						}
						else
						{
							if (!(m_DemoCount > m_DemoVersion))
							{
								var mail = (Mail)p_obj;
								if (!mail.IsDeleted)
									m_objWriterManager.EveMailFound(p_obj);
							}
						}
					}
					else
					{
						var mail = (Mail)p_obj;
						if (!mail.IsDeleted)
							m_objWriterManager.EveMailFound(p_obj);
					}
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}
		/// <summary>
		/// Integer arithmetic: with 4 grid rows the share is 100 / 4 = 25, and a reader value of 50
		/// then adds 50 / 25 = 2 to m_completedPercentage.
		/// </summary>
		void m_objReaderManager_eveUpdatePercent(int p_iPercentatge)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveUpdatePercent";
			int f_GrdRowCnt = m_objMainForm.dataGridView_Display.Rows.Count;
			f_GrdRowCnt = 100 / f_GrdRowCnt;

			try
			{

				m_iPercentage = m_completedPercentage + (p_iPercentatge / f_GrdRowCnt);
				if (!(m_iPercentage == 100))
				{
					if (m_objMainForm.progressBar_ExportReport.InvokeRequired)
					{
						m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(UpdatePer));
					}
				}
				// A value of exactly 100 is passed to the bar only while the stop result is false;
				// values below 100 are passed only when called off the form's thread.
				if (m_iPercentage == 100 && (m_ISResult == false))
				{
					m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(UpdatePer));
				}
				if (!m_objMainForm.InvokeRequired) System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Divides a file's percentage by the number of source rows and adds the earlier files'
		/// share, in float: with 2 rows, m_completedPercentage 50 and a file at 60, the total is 50
		/// + 60 / 2 = 80. It updates the merge and join bar.
		/// </summary>
		private void CalculatePercentage(float p_iPercentatge)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveUpdatePercent";
			float f_GrdRowCnt = m_objMainForm.dataGridView_Display.Rows.Count;

			try
			{

				m_iPercentage = m_completedPercentage + (p_iPercentatge / f_GrdRowCnt);
				if (!(m_iPercentage == 100))
				{
					if (m_objMainForm.progressBarMeregJoin.InvokeRequired)
					{
						m_objMainForm.progressBarMeregJoin.Invoke(new m_DeleUpdatePer(UpdatePer));
					}
				}
				if (m_iPercentage == 100 && (m_ISResult == false))
				{
					m_objMainForm.progressBarMeregJoin.Invoke(new m_DeleUpdatePer(UpdatePer));
				}
				// Only the UI thread pumps messages: under Mono a worker thread pumping the X11 queue hangs the form.
				if (!m_objMainForm.InvokeRequired) System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Runs addMainRootNode on the form's thread and waits for it; failures are logged at debug
		/// level.
		/// </summary>
		public void addMainNode(string p_mainNode)
		{
			try
			{
				m_objMainForm.Invoke(new AddMainNode(this.addMainRootNode), new object[] { p_mainNode });
			}
			catch (Exception ex)
			{
				m_objLogFile.Debug(" RecieverClass -> addMainNode() : " + ex.Message);
				m_objLogFile.Debug(" Stack Strace :: " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Creates the output's root node only when the name equals the last mailbox name seen;
		/// with mailboxName null the comparison throws and is logged. The node's Tag is its name,
		/// which later path comparisons use.
		/// </summary>
		public void addMainRootNode(string p_rootName)
		{
			try
			{
				if (mailboxName.Equals(p_rootName))
				{
					TreeNode newTreeNode = new TreeNode(p_rootName);
					newTreeNode.Tag = p_rootName;
					m_mainRootNode = newTreeNode;
					m_objMainForm.Invoke(new updateTreeView(this.treeViewUpdate));
				}

			}
			catch (Exception ex)
			{
				m_objLogFile.Error("Reciever class addMainRootNode()" + ex.Message);
				m_objLogFile.Error("Stacktrace" + ex.StackTrace);
			}
		}

		/// <summary>
		/// Names other than the current mailbox become children of m_mainRootNode, which
		/// addMainRootNode must already have set.
		/// </summary>
		public void addMainSubNode(string p_rootName)
		{
			try
			{
				if (!p_rootName.Equals(mailboxName))
				{
					m_objMainForm.Invoke(new updateTreeSubNodeView(this.updateViewSubnode), new object[] { p_rootName });
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(" RecieverClass - addMainSubNode() : " + ex.Message);
				m_objLogFile.Error("StackTrace : " + ex.StackTrace);
			}
		}

		public void updateViewSubnode(string subnode)
		{
			m_mainRootNode.Nodes.Add(subnode);
		}


		/// <summary>
		/// Adds the root node built by addMainRootNode to the folder tree, turns on check boxes and
		/// expands everything.
		/// </summary>
		public void treeViewUpdate()
		{
			m_objMainForm.tveFolderList.Nodes.Add(m_mainRootNode);
			m_objMainForm.tveFolderList.CheckBoxes = true;
			m_objMainForm.tveFolderList.ExpandAll();
		}

		/// <summary>
		/// Looks for the parent among the root's direct children by Tag, ignoring trailing
		/// backslashes, and adds the node there on the form's thread; a parent path "Merged\Inbox\"
		/// matches a Tag "Merged\Inbox". Otherwise it searches below the last child, and with no
		/// children tempNode is a new empty node, so nothing is added.
		/// </summary>
		public void addNodesToTreeView(string p_folderName,
			int p_defaultitemtype,
			string p_parentPath, string p_childPath,int p_itemCount)
		{
			try
			{
				TreeNode tempNode = new TreeNode();
				foreach (TreeNode N in m_mainRootNode.Nodes)
				{
					if (p_parentPath.TrimEnd('\\').Equals(N.Tag.ToString().TrimEnd('\\')))
					{
						m_objMainForm.Invoke(new Mergenode(addtoTreeView), new object[] { p_folderName, p_defaultitemtype, N, p_parentPath, p_childPath, p_itemCount });
						return;
					}
					tempNode = N;
				}
				//Temp for Sub outlook data files
				nodesearch(tempNode, p_folderName, p_defaultitemtype, p_parentPath, p_childPath, p_itemCount);

			}
			catch (Exception ex)
			{
				m_objLogFile.Error(" RecieverClass - addNodesToTreeView() : " + ex.Message);
				m_objLogFile.Error("StackTrace() : " + ex.StackTrace);
			}

		}
		/// <summary>
		/// Depth-first search over the Tags of p_treenode's descendants; a match adds the new child
		/// through Invoke and ends the loop at that level.
		/// </summary>
		public void nodesearch(TreeNode p_treenode, string p_folderName, int p_defaultitemtype, string p_parentPath, string p_childPath, int p_itemcnt)
		{
			try
			{
				if (p_treenode.Nodes.Count != 0)
				{
					foreach (TreeNode N in p_treenode.Nodes)
					{
						if (p_parentPath.TrimEnd('\\').Equals(N.Tag.ToString().TrimEnd('\\')))
						{
							m_objMainForm.Invoke(new Mergenode(addtoTreeView), new object[] { p_folderName, p_defaultitemtype, N, p_parentPath, p_childPath, p_itemcnt });
							return;
						}
						//if Subfolder node is not added in root children check subdirectory         
						nodesearch(N, p_folderName, p_defaultitemtype, p_parentPath, p_childPath, p_itemcnt);
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(" RecieverClass - nodesearch() : " + ex.Message);
				m_objLogFile.Error(" StackTrace() : " + ex.StackTrace);
			}



		}
		/// <summary>
		/// Segment 1 goes to addMainSubNode, segment 2 becomes a root node, and later segments
		/// become child nodes. Segment 0 also goes to addNodesToTreeView. Only the last segment
		/// shows p_count, and every earlier one is given 0.
		/// </summary>
		public void createNewTree(string p_folderPath, int p_itemType, string p_parentName, int p_count)
		{
			try
			{


				string[] split = new string[] { "\\" };
				string childPath = "\\";
				string parentPath = "\\";

				string[] splitTypeandPath = p_folderPath.Split(split, StringSplitOptions.RemoveEmptyEntries);

				int maxCount = splitTypeandPath.Length - 1;
				m_bIsNewRootNode = true;
				for (int count = 0; count < splitTypeandPath.Length; count++)
				{
					if (!(count == maxCount))
					{
						p_count = 0;
					}
					// Both accumulated paths start with "\" and then add "\" plus each segment.
					// For "a\b", childPath becomes "\\\a" and then "\\\a\b".
					childPath = childPath + "\\" + splitTypeandPath[count];
					if (count == 1)
						addMainSubNode(splitTypeandPath[count]);
					else if (count == 2)
					{
						addRootNodeToTreeView(splitTypeandPath[count], p_itemType, childPath, splitTypeandPath[count - 1], p_count);
					}
					else
						addNodesToTreeView(splitTypeandPath[count], p_itemType, parentPath, childPath, p_count);
					// Extended after the node is placed, so parentPath stays one segment behind
					// childPath.
					parentPath = parentPath + "\\" + splitTypeandPath[count];
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(" RecieverClass - createNewTree() : " + ex.Message);
				m_objLogFile.Error("StackTrace " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Builds the node here and fills in its text, Tag and image on the form's thread through
		/// addRootNode; the DoEvents calls pump messages only when this already runs on the form's
		/// thread.
		/// </summary>
		public void addRootNodeToTreeView(string p_folderName, int p_derfaultitemType, string p_folderPath, string p_parent,int p_itemCount)
		{
			try
			{
				m_objMergePSTRootNode = new TreeNode(p_folderName);
				string f_strParent = null;
				m_objMainForm.Invoke(new MergePSTAddRootNode
					(this.addRootNode), new object[] { m_objMergePSTRootNode, p_folderName, p_folderPath,p_itemCount });

				if (!m_objMainForm.InvokeRequired) System.Windows.Forms.Application.DoEvents();

				if (!m_objMainForm.InvokeRequired) System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(" RecieverClass - addRootNode() : " + ex.Message);
				m_objLogFile.Error("StackTrace : " + ex.StackTrace);
			}
		}

		/// <summary>
		/// Decodes "%2F" before "%25", so "%252F" becomes "%2F" and is not turned into "/". A
		/// positive count is shown in brackets, "Inbox[12]". The node goes under m_mainRootNode,
		/// which must already exist.
		/// </summary>
		public void addRootNode(TreeNode p_objMergePstRootNode, string p_folderName, string p_parent, int p_folderItemCount)
		{
			try
			{
				p_parent = p_parent.Replace("%2F", "/");
				p_parent = p_parent.Replace("%25", "%");
				if (!m_objMainForm.InvokeRequired) System.Windows.Forms.Application.DoEvents();
				if (p_folderItemCount > 0)
					p_objMergePstRootNode.Text = p_folderName + "[" + p_folderItemCount + "]";
				else
					p_objMergePstRootNode.Text = p_folderName;
				p_objMergePstRootNode.Tag = p_parent;
				p_objMergePstRootNode.ImageIndex = 13;
				p_objMergePstRootNode.SelectedImageIndex = 13;
				TreeNode lastNode = m_mainRootNode.LastNode;
				m_mainRootNode.Nodes.Add(p_objMergePstRootNode);
				if (!m_objMainForm.InvokeRequired) System.Windows.Forms.Application.DoEvents();
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(" RecieverClass - addRootNode() : " + ex.Message);
			}
		}

		/// <summary>
		/// Compares exact node text, so a node shown with a count such as "Inbox[12]" does not
		/// match "Inbox"; a null root is caught and gives false.
		/// </summary>
		public bool NodeExist(string p_folderName)
		{
			try
			{
				foreach (TreeNode N in m_mainRootNode.Nodes)
				{
					if (N.Text.Equals(p_folderName))
					{
						return true;
					}
				}
			}
			catch (Exception ex)
			{

			}
			return false;
		}




		/// <summary>
		/// The text shows a positive count after a tab, "Inbox\t[3]", and the Tag is the parent
		/// path plus the trimmed name with "%2F" and "%25" decoded. Type code 0 picks an image by
		/// folder name, codes 1 to 5 each have a fixed image, and any other code keeps the node's
		/// default image.
		/// </summary>
		public void addtoTreeView(string p_folderName, int p_folderType, TreeNode P_TreeNode, string p_parentPath, string p_childPath, int p_itemcount)
		{
			try
			{
				TreeNode f_TreeNode = new TreeNode();
				p_folderName = p_folderName.Trim();
				if (p_itemcount > 0)
					f_TreeNode.Text = p_folderName + "\t[" + p_itemcount.ToString() + "]";
				else
					f_TreeNode.Text = p_folderName;

				string f_Path = p_parentPath + "\\" + p_folderName;

				f_Path = f_Path.Replace("%2F", "/");
				f_Path = f_Path.Replace("%25", "%");
				f_TreeNode.Tag = f_Path;

				switch (p_folderType)
				{
					case 0:
						if (p_folderName == "Inbox")
						{
							f_TreeNode.ImageIndex = 7;
							f_TreeNode.SelectedImageIndex = 7;
						}
						else if (p_folderName == MessageClass.JunkFolders)
						{
							f_TreeNode.ImageIndex = 4;
							f_TreeNode.SelectedImageIndex = 4;
						}
						else if (p_folderName == "Drafts")
						{
							f_TreeNode.ImageIndex = 9;
							f_TreeNode.SelectedImageIndex = 9;
						}
						else if (p_folderName == MessageClass.DeletedItemsFolderName)
						{
							f_TreeNode.ImageIndex = 11;
							f_TreeNode.SelectedImageIndex = 11;
						}
						else if (p_folderName == "Outbox")
						{
							f_TreeNode.ImageIndex = 12;
							f_TreeNode.SelectedImageIndex = 12;
						}
						else if (p_folderName == "Sent Items")
						{
							f_TreeNode.ImageIndex = 5;
							f_TreeNode.SelectedImageIndex = 5;
						}
						else
						{
							f_TreeNode.ImageIndex = 14;
							f_TreeNode.SelectedImageIndex = 14;
						}
						break;
					case 1:
						f_TreeNode.ImageIndex = 2;
						f_TreeNode.SelectedImageIndex = 2;
						break;
					case 2:
						f_TreeNode.ImageIndex = 3;
						f_TreeNode.SelectedImageIndex = 3;
						break;
					case 3:
						f_TreeNode.ImageIndex = 6;
						f_TreeNode.SelectedImageIndex = 6;
						break;
					case 4:
						f_TreeNode.ImageIndex = 8;
						f_TreeNode.SelectedImageIndex = 8;
						break;
					case 5:
						f_TreeNode.ImageIndex = 10;
						f_TreeNode.SelectedImageIndex = 10;
						break;
				}
				P_TreeNode.Nodes.Add(f_TreeNode);
				m_objMainForm.tveFolderList.ExpandAll();
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(" RecieverClass - addtoTreeView() : " + ex.Message);
				m_objLogFile.Error(" StackTrace : " + ex.StackTrace);
			}
		}

		#endregion item type events

		/// <summary>
		/// Runs on the form's thread. Below 100 the bar value is clamped between 5 and 100, so 2.7
		/// shows as 5; at 100 or more the value is written as is and the form's processCompleted
		/// flag is set.
		/// </summary>
		private void UpdatePer()
		{
			string CURR_METH_NAME = "UpdatePer";
			try
			{
				m_objExportedPSTDetails = m_objMainForm.m_objExportedPSTDetails;
				if (!(m_iPercentage == 100))
				{
					int per = (int)m_iPercentage;
					if (per < 5)
					{
						per = 5;
					}
					else if (per > 100)
					{
						per = 100;
					}
					m_objMainForm.progressBarMeregJoin.Value = per;
				}
				if ((int)m_iPercentage >= 100)
				{
					m_objMainForm.progressBarMeregJoin.Value = (int)m_iPercentage;
					m_objMainForm.processCompleted = true;

					m_objLogFile.Error("<--- Export Completed --->");
					m_objLogFile.Error("************************  END TIME : " + DateTime.Now.TimeOfDay.ToString() + "  ************************");
					if (!m_objMainForm.InvokeRequired) System.Windows.Forms.Application.DoEvents();
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Turns automatic sorting back on for every export-grid column, undoing ButtonSettings.
		/// </summary>
		private void SortAfterExport()
		{
			foreach (DataGridViewColumn col in m_objMainForm.dataGridView_DisplayExport.Columns)
			{
				m_objMainForm.dataGridView_DisplayExport.Columns[col.Name].SortMode =
										DataGridViewColumnSortMode.Automatic;
			}
		}
		/// <summary>
		/// Same filtering as the note handler: deleted appointments are dropped, and in demo mode
		/// only items within the shared per-folder count go through.
		/// </summary>
		private void m_objReaderManager_eveCalFound(AppointmentItem p_objAppointment)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveCalFound";
			try
			{

				m_DemoCount++;
				if (m_IsDemoVersion)
				{
					if (m_objWriterManager.m_bJoin)
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var appointment = p_objAppointment;
							if (!appointment.IsDeleted)
								m_objWriterManager.EveCalFound(appointment);
						}
					}
					else
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var appointment = p_objAppointment;
							if (!appointment.IsDeleted)
								m_objWriterManager.EveCalFound(appointment);
						}
					}
				}
				else
				{
					var appointment = p_objAppointment;
					if (!appointment.IsDeleted)
						m_objWriterManager.EveCalFound(appointment);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Contacts follow the same rule: the shared demo count rises first, and only non-deleted
		/// contacts within the cap reach the writer.
		/// </summary>
		private void m_objReaderManager_eveContFound(ContactItem p_objContact)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveContFound";
			try
			{
				m_DemoCount++;
				if (m_IsDemoVersion)
				{
					if (m_objWriterManager.m_bJoin)
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var contactItem = p_objContact;
							if (!contactItem.IsDeleted)
								m_objWriterManager.EveContFound(contactItem);
						}
					}
					else
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var contactItem = p_objContact;
							if (!contactItem.IsDeleted)
								m_objWriterManager.EveContFound(contactItem);
						}
					}
				}
				else
				{
					var contactItem = p_objContact;
					if (!contactItem.IsDeleted)
						m_objWriterManager.EveContFound(contactItem);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Journal items follow the same rule as notes and contacts.
		/// </summary>
		private void m_objReaderManager_eveJrnlFound(JournalItem p_objJournal)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveJrnlFound";
			try
			{
				m_DemoCount++;
				if (m_IsDemoVersion)
				{
					if (m_objWriterManager.m_bJoin)
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var journalItem = p_objJournal;
							if (!journalItem.IsDeleted)
								m_objWriterManager.EveJrnlFound(journalItem);
						}
					}
					else
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var journalItem = p_objJournal;
							if (!journalItem.IsDeleted)
								m_objWriterManager.EveJrnlFound(journalItem);
						}
					}
				}
				else
				{
					var journalItem = p_objJournal;
					if (!journalItem.IsDeleted)
						m_objWriterManager.EveJrnlFound(journalItem);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Tasks follow the same rule as notes and contacts.
		/// </summary>
		private void m_objReaderManager_eveTskFound(TaskItem p_objTask)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveTskFound";
			try
			{
				m_DemoCount++;
				if (m_IsDemoVersion)
				{
					if (m_objWriterManager.m_bJoin)
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var taskItem = p_objTask;
							if (!taskItem.IsDeleted)
								m_objWriterManager.EveTaskFound(taskItem);
						}
					}
					else
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var taskItem = p_objTask;
							if (!taskItem.IsDeleted)
								m_objWriterManager.EveTaskFound(taskItem);
						}
					}
				}
				else
				{
					var taskItem = p_objTask;
					if (!taskItem.IsDeleted)
						m_objWriterManager.EveTaskFound(taskItem);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Distribution lists follow the same rule and reach the writer through
		/// EveDistListItemFound.
		/// </summary>
		private void m_objReaderManager_eveDistListFound(DistListItem p_objDistList)
		{
			string CURR_METH_NAME = "m_objReaderManager_eveDistListFound";
			try
			{
				m_DemoCount++;
				if (m_IsDemoVersion)
				{
					if (m_objWriterManager.m_bJoin)
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var distItem = p_objDistList;
							if (!distItem.IsDeleted)
								m_objWriterManager.EveDistListItemFound(distItem);
						}
					}
					else
					{
						if (!(m_DemoCount > m_DemoVersion))
						{
							var distItem = p_objDistList;
							if (!distItem.IsDeleted)
								m_objWriterManager.EveDistListItemFound(distItem);
						}
					}
				}
				else
				{
					var distItem = p_objDistList;
					if (!distItem.IsDeleted)
						m_objWriterManager.EveDistListItemFound(distItem);
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		#region StopProcess()

		/// <summary>
		/// Acts only while the scan is still running. The local f_ISResult is copied into the
		/// field m_ISResult, so the return value and the field match.
		/// </summary>
		public bool StopProcess()
		{
			string CURR_METH_NAME = "StopProcess";
			bool f_ISResult = false;
			try
			{
				if (!m_ScanComplete)
				{
					try
					{
						f_ISResult = m_objReaderManager.m_objIReader2.StopProcess();
						this.m_ISResult = f_ISResult;
						// m_iPercentage ends at 0 when this runs on the form's thread; only the
						// off-thread path sets it back to 100 before the bar update.
						m_iPercentage = 100;
						m_iPercentage = 0;
						m_objReaderManager.ScanCount = 0;
						m_objReaderManager.m_recordCount = 0;
						if (m_objMainForm.progressBar_ExportReport.InvokeRequired)
						{
							m_iPercentage = 100;
							m_objMainForm.progressBar_ExportReport.Invoke(new m_DeleUpdatePer(UpdatePer));
						}
						else
						{
							m_objMainForm.progressBar_ExportReport.Value = 100;
							System.Windows.Forms.Application.DoEvents();
						}

						SysUtil.ShowAlert(MessageClass.strAppName, "", "Process has been stopped.", Choice.OK, IconType.Information);
						if (m_objMainForm.radioButtonMerge.Checked)
						{
							m_objMainForm.dataGridView_DisplayExport.Rows[m_FileRowIndex].Cells[3].Value = "Stopped";
						}
						// The writer is released and the temp folder emptied by the form before
						// Report and Temp under the startup folder are removed; Directory.Delete
						// without recursion needs an empty folder, and any failure in this block
						// is ignored.
						m_objWriterManager.m_IWriterObj.Release();
						try
						{
							m_objMainForm.ProcessTempPath(MessageClass.TempPath);
							if (Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\Report"))
							{
								m_objMainForm.ProcessTempPath(System.Windows.Forms.Application.StartupPath + "\\Report");
								System.IO.Directory.Delete(System.Windows.Forms.Application.StartupPath + "\\Report");
							}
							if (Directory.Exists(System.Windows.Forms.Application.StartupPath + "\\Temp"))
							{
								m_objMainForm.ProcessTempPath(System.Windows.Forms.Application.StartupPath + "\\Temp");
								System.IO.Directory.Delete(System.Windows.Forms.Application.StartupPath + "\\Temp");
							}

						}
						catch (Exception ex)
						{

						}
						// Set after the cleanup, so loops that check it stop only once the steps
						// above have run.
						m_ProcessStopped = true;
						m_objMainForm.processCompleted = false;
					}
					catch (Exception p_objEx)
					{
						m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
					}
				}

			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
			return f_ISResult;
		}

		#endregion StopProcess()

		#region DisplayCount(int p_iCount, ItemInfo p_objItemInfo)
		/// <summary>
		/// Routes by item type, but every update method writes the same item-count column, so the
		/// type changes only the method name in log entries. Notes go through the contact update
		/// and unknown types through the calendar update.
		/// </summary>
		public void DisplayCount(int p_iCount, ItemInfo p_objItemInfo, string p_MailBoxName)
		{
			string CURR_METH_NAME = "DisplayCount";
			try
			{
				switch (p_objItemInfo.Type)
				{
					case ItemType.Calendar:

						updateCalCount(p_iCount, p_MailBoxName);
						break;

					case ItemType.Contact:
						updateContCount(p_iCount, p_MailBoxName);
						break;

					case ItemType.Journal:
						updateJrnlCount(p_iCount, p_MailBoxName);
						break;

					case ItemType.Mail:
						updateMailCount(p_iCount, p_MailBoxName);
						break;

					case ItemType.Task:
						updateTaskCount(p_iCount, p_MailBoxName);
						break;
					case ItemType.DistributionList:
						updateDistListCount(p_iCount, p_MailBoxName);
						break;
					case ItemType.Notes:
						updateContCount(p_iCount, p_MailBoxName);
						break;
					default:
						updateCalCount(p_iCount, p_MailBoxName);
						break;
				}

			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}
		#endregion DisplayCount()

		#region Updating Reports

		/// <summary>
		/// Writes through m_obj_report, so the row goes to whichever generator the current file set
		/// up.
		/// </summary>
		public void updateReport(ReportDetails p_reportDetails, List<string> p_reportValues)
		{
			m_obj_report.AddDetails(p_reportDetails, p_reportValues);
		}

		/// <summary>
		/// Writes only to the row whose name matches and whose index equals m_FileCount, so a file
		/// name listed twice updates the row of the file being processed.
		/// </summary>
		public void updateMailsCount(int p_MailCount, string p_strMailBoxName)
		{
			string CURR_METH_NAME = "updateMailsCount";
			try
			{
				foreach (DataGridViewRow row in m_objMainForm.dataGridView_DisplayExport.Rows)
				{
					if (row.Cells["Column_OSTName"].Value.ToString() == p_strMailBoxName && m_FileCount == row.Index)
					{
						row.Cells["Column_Mail"].Value = p_MailCount.ToString();
						break;
					}
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		private void UpdateExportReportCell(string p_ColumnName, int p_Count, string p_strMailBoxName, string p_MethName)
		{
			try
			{
				// The writer counts on the worker thread; the grid is changed on the form's thread.
				if (m_objMainForm.InvokeRequired)
				{
					m_objMainForm.Invoke(new Action(() => UpdateExportReportCell(p_ColumnName, p_Count, p_strMailBoxName, p_MethName)));
					return;
				}
				// A run from the add tab lists its files in that tab's grid, whose columns stand
				// in the same order; the Progress tab's grid is empty then.
				DataGridView f_Grid = m_objMainForm.dataGridView_ExportDisplyReport;
				int f_Column = f_Grid.Columns[p_ColumnName].Index;
				if (f_Grid.RowCount == 0)
					f_Grid = m_objMainForm.dataGridView_DisplayExport;
				foreach (DataGridViewRow row in f_Grid.Rows)
				{
					// The first row whose column 0 equals the mailbox name is updated; a null cell
					// throws and is logged under the caller's method name.
					if (row.Cells[0].Value.ToString() == p_strMailBoxName)
					{
						row.Cells[f_Column].Value = p_Count;
						break;
					}
				}
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + p_MethName, p_objEx);
			}
		}

		private void updateCalCount(int p_Count, string p_strMailBoxName)
		{
			UpdateExportReportCell("Column_Item_count", p_Count, p_strMailBoxName, "updateCalCount");
		}

		/// <summary>
		/// m_TotalDuplicateCnt counts calls, not items: it rises by one per call whatever
		/// p_DuplicateCount is.
		/// </summary>
		public void updateDuplicateCount(int p_DuplicateCount, string p_strMailBoxName)
		{
			m_TotalDuplicateCnt++;
			UpdateExportReportCell("Column_duplicate_items", p_DuplicateCount, p_strMailBoxName, "updateCalCount");
		}

		private void updateMailCount(int p_Count, string p_strMailBoxName)
		{
			UpdateExportReportCell("Column_Item_count", p_Count, p_strMailBoxName, "updateMailCount");
		}

		private void updateContCount(int p_Count, string p_strMailBoxName)
		{
			UpdateExportReportCell("Column_Item_count", p_Count, p_strMailBoxName, "updateContCount");
		}

		private void updateJrnlCount(int p_Count, string p_strMailBoxName)
		{
			UpdateExportReportCell("Column_Item_count", p_Count, p_strMailBoxName, "updateJrnlCount");
		}

		private void updateTaskCount(int p_Count, string p_strMailBoxName)
		{
			UpdateExportReportCell("Column_Item_count", p_Count, p_strMailBoxName, "updateTaskCount");
		}

		private void updateDistListCount(int p_Count, string p_strMailBoxName)
		{
			UpdateExportReportCell("Column_Item_count", p_Count, p_strMailBoxName, "updateDistListCount");
		}

		private void updateStickyNoteCount(int p_Count, string p_strMailBoxName)
		{
			UpdateExportReportCell("Column_Item_count", p_Count, p_strMailBoxName, "updateStickyNoteCount");
		}
		#endregion

		#region MergeJoin()
		/// <summary>
		/// Scan phase for merge or join: it sets the mode flags from the radio buttons, clears what
		/// an earlier scan left behind and gets a reader for each grid row with the scan-only
		/// destination. MergePSTStart then takes each file's reader from ReaderList by path and its
		/// folders from m_FolderList. Any exception ends the loop without a log entry.
		/// </summary>
		public void MergeJoin()
		{
			try
			{
				if (m_objMainForm.radioButtonMerge.Checked)
				{
					m_bIsMerge = true;
					m_bJoin = false;
				}
				if (m_objMainForm.radioButtonJoin.Checked)
				{
					m_bIsMerge = false;
					m_bJoin = true;
				}
				m_SourceFilePaths.Clear();
				m_objReaderManager.ReaderList.Clear();
				m_ScannedFolderPaths.Clear();
				m_FolderList.Clear();
				foreach (DataGridViewRow OSTrow in m_objMainForm.dataGridView_Display.Rows)
				{
					string srcpath = (string)OSTrow.Cells[1].Value;
					m_SrcPath = srcpath;
					m_SourceFilename = Path.GetFileName(m_SrcPath);
					m_DestPath = ReaderManager.SCAN_ONLY_DESTINATION;
					if (scanStop)
					{
						break;
					}
					m_objReaderManager.GetReader(srcpath, m_DestPath);
					// A path listed twice in the grid is scanned twice but kept once in the source
					// list.
					if (!m_SourceFilePaths.Contains(srcpath))
						m_SourceFilePaths.Add(srcpath);
				}
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region Stop Button is Called
		/// <summary>
		/// Only sets the flag that MergeJoin checks before each row.
		/// </summary>
		public void stopScanSet(Boolean flag)
		{
			scanStop = flag;
		}

		/// <summary>
		/// Also asks the reader manager to stop; the scan lists are cleared only when it reports
		/// success.
		/// </summary>
		public void stopScanFile(Boolean flag)
		{
			scanStop = flag;
			if (scanStop)
			{
				Boolean flg = m_objReaderManager.StopReaderProcess();
				if (flg)
				{
					try
					{
						m_SourceFilePaths.Clear();
						m_objReaderManager.ReaderList.Clear();
						m_ScannedFolderPaths.Clear();
						m_FolderList.Clear();
					}
					catch (Exception e)
					{

					}
				}
			}
		}
		#endregion

		#region MergePST()

		/// <summary>
		/// Writes each scanned source file into the output. For each path in m_SourceFilePaths it
		/// sets up a writer and new reports, counts duplicates by type when asked, reads the chosen
		/// folders of that file and saves its reports. When it ends, also after an error, the
		/// counters and percentage go back to 0 and the writer is released.
		/// </summary>
		public void MergePSTStart(ArrayList p_folderList, string mergejoinoption, ArrayList p_foldersPath, CheckItemType checkItemType, DataTable dataTable)
		{
			string CURR_METH_NAME = "MergePSTStart";
			CDT.Reader.Reader2.IReader2 targetReader = null;

			bool withOutlook = m_objMainForm.m_WithOutlook;
			string OutlookProfName = m_objMainForm.m_OutlookProfName;

			int filepathCnt = m_SourceFilePaths.Count;
			m_destinationPath = m_objMainForm.m_DestinationPath;

			try
			{
				dateRangetd = dataTable;
				if (mergejoinoption.Equals("Merge"))
				{
					m_objWriterManager.m_bIsMerge = true;
					m_objWriterManager.m_bJoin = false;
				}
				else if (mergejoinoption.Equals("Join"))
				{
					m_objWriterManager.m_bJoin = true;
					m_objWriterManager.m_bIsMerge = false;
				}
				// A non-null empty path list ends the call at once, though the finally still runs.
				// With a null list and an empty p_folderList, the Count read below throws and the
				// outer handler logs it.
				if (!(p_foldersPath == null) && (p_foldersPath.Count == 0))
				{
					return;
				}

				// An empty p_folderList selects p_foldersPath; both other branches take
				// p_folderList, so any non-empty p_folderList is used.
				if ((p_folderList.Count == 0) && !(p_folderList.Count > p_foldersPath.Count))
				{
					m_folderLists = p_foldersPath;
				}
				else if (((p_folderList.Count - filepathCnt) > 0) && !((p_folderList.Count - filepathCnt) > p_foldersPath.Count))
				{
					m_folderLists = p_folderList;
				}
				else
				{
					m_folderLists = p_folderList;
				}
				m_objReaderManager.m_objGetScanParams.m_objGetParams.ObjectFilter.ObjChkItemType = checkItemType;

				// Nothing is written unless MergeJoin produced at least one reader.
				if (m_objReaderManager.ReaderList.Count > 0)
				{
					m_obj_duplicateReport = new ReportGenerator();
					// One duplicate report a run, written through the generator just created.
					DuplicateItemsReport = null;
					foreach (String fname in m_SourceFilePaths)
					{
						// TryGetValue leaves targetReader null for a path that has no reader. The
						// pre-pass returns early on null, but the main loop's GetFolderItems
						// throws, and that exception is logged per folder.
						m_objReaderManager.ReaderList.TryGetValue(fname, out targetReader);

						string fileName = Path.GetFileName(fname);
						m_FileNameReport = fileName;

						string folderName = Path.GetFileNameWithoutExtension(fileName);
						// With destination "D:\out" and source "a.ost" this gives "D:\out\a".
						string destinationPath = m_destinationPath + "\\" + folderName;
						// Merging into an existing data file appends every source to that file.
						if (!m_objMainForm.m_newpstcreate && !m_objMainForm.m_MergeInOutlookProfile)
							destinationPath = Path.ChangeExtension(m_destinationPath, null);

						m_objWriterManager.GetWriter("pst", "sourcepath", destinationPath, withOutlook, OutlookProfName);
						m_obj_report = new ReportGenerator();
						ExportReport = null;
						FailedReport = null;
						if (m_objMainForm.dataGridView_ExportDisplyReport.InvokeRequired)
						{
							m_objMainForm.dataGridView_DisplayExport.Invoke(new m_DelUpdtRow(UpdateRow));
						}
						// A pre-pass runs for each selected item type, each reading the folders
						// once more before the real pass.
						if (m_objMainForm.m_removeDuplicateFlag && MessageClass.IsAllDuplicate)
						{
							bool isMerge = mergejoinoption.Equals("Merge");
							
							if (MessageClass.Mail) RunMailDuplicatePrepass(targetReader, fileName, isMerge);
							if (MessageClass.Calendar) RunCalendarDuplicatePrepass(targetReader, fileName, isMerge);
							if (MessageClass.Contact) RunContactDuplicatePrepass(targetReader, fileName, isMerge);
							if (MessageClass.Notes) RunNoteDuplicatePrepass(targetReader, fileName, isMerge);
							if (MessageClass.Journal) RunJournalDuplicatePrepass(targetReader, fileName, isMerge);
							if (MessageClass.Task) RunTaskDuplicatePrepass(targetReader, fileName, isMerge);
						}

						if (mergejoinoption.Equals("Merge"))
						{
							foreach (string paths in m_folderLists)
							{
								Folder f_folderObj = null;
								try
								{
									if (m_objMainForm.IsStopCliked)
									{
										break;
									}
									m_FolderCompleted = m_FolderCompleted + 1;
									if (m_objMainForm.m_ExcludeJunksFolder && paths.Contains(MessageClass.JunkFolders))
									{
										continue;
									}
									if (m_objMainForm.m_ExcludeDeletedItems && paths.Contains(MessageClass.DeletedItems))
									{
										continue;
									}
									if (paths.ToLower().Contains(MessageClass.FreebusyData))
									{
										continue;
									}
									m_FolderList.TryGetValue(paths, out f_folderObj);
									if (f_folderObj != null)
									{
										// Merge skips the entry equal to the file name and any
										// path not containing it: for "a.ost", "a.ost" is skipped
										// and "a.ost\Inbox" is read.
										if (paths.Equals(fileName) || !paths.Contains(fileName))
										{
											continue;
										}
										// The folder is announced to the writer before its items
										// are read, and m_currentFolderPath names the report row
										// the completion handler adds.
										m_JoinedFolderCount = m_JoinedFolderCount + 1;
										m_currentFolderPath = paths;
										m_objWriterManager.EveFolderFound(f_folderObj);
										targetReader.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, f_folderObj.m_objFolderID);
									}
								}
								catch (Exception ex)
								{
									m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, ex);
								}
							}
						}
						else if (mergejoinoption.Equals("Join"))
						{
							foreach (string paths in m_folderLists)
							{
								m_FolderCompleted = m_FolderCompleted + 1;
								Folder f_folderObj = null;
								try
								{
									if (m_objMainForm.IsStopCliked)
									{
										break;
									}
									if (m_objMainForm.m_ExcludeJunksFolder && paths.Contains(MessageClass.JunkFolders))
									{
										continue;
									}
									if (m_objMainForm.m_ExcludeDeletedItems && paths.Contains(MessageClass.DeletedItems))
									{
										continue;
									}
									if (paths.ToLower().Contains(MessageClass.FreebusyData))
									{
										continue;
									}
									m_FolderList.TryGetValue(paths, out f_folderObj);
									if (f_folderObj != null)
									{
										// Join keeps the file's own entry as well, so its top
										// folder is written too.
										if (paths.Contains(fileName))
										{
											m_JoinedFolderCount = m_JoinedFolderCount + 1;

											m_currentFolderPath = paths;
											m_objWriterManager.EveFolderFound(f_folderObj);
											targetReader.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, f_folderObj.m_objFolderID);
										}
									}
								}
								catch (Exception ex)
								{
									m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, ex);
								}
							}
						}
						// Reports are saved once per file, after all its folders.
						if (this.ExportReport != null)
							m_obj_report.SaveReport(this.ExportReport);

						if (this.FailedReport != null)
							m_obj_report.SaveReport(this.FailedReport);
						if (m_objMainForm.dataGridView_ExportDisplyReport.InvokeRequired)
						{
							m_objMainForm.dataGridView_DisplayExport.Invoke(new m_DelSetRowCompleted(SetRowCompleted));
						}
						fileCount++;
						// Throws when no reader was found for this path, ending the remaining
						// files through the outer handler.
						targetReader.Reset();
					}
				}
			}
			catch (Exception ex)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, ex);
			}
			finally
			{

				m_FolderCompleted = 0;
				fileCount = 0;
				m_iPercentage = 0;
				// A new duplicate table with a single "DuplicateStr" column is left for the next
				// run.
				m_objWriterManager.m_DupItemsDataTable = new DataTable();
				m_objWriterManager.m_DupItemsDataTable.Columns.Add("DuplicateStr", typeof(string));
				m_objWriterManager.m_IWriterObj.Release();
			}
		}

		/// <summary>
		/// Each wrapper limits the pre-pass to one item type and brackets it with the writer's
		/// matching begin and end calls.
		/// </summary>
		private void RunMailDuplicatePrepass(CDT.Reader.Reader2.IReader2 reader, string fileName, bool isMerge)
		{
			RunDuplicatePrepass(reader, fileName, isMerge, new CheckItemType { bCkhMail = true },
				() => m_objWriterManager.BeginMailDuplicateCount(),
				() => m_objWriterManager.EndMailDuplicateCount());
		}

		private void RunCalendarDuplicatePrepass(CDT.Reader.Reader2.IReader2 reader, string fileName, bool isMerge)
		{
			RunDuplicatePrepass(reader, fileName, isMerge, new CheckItemType { bCkhCalendar = true },
				() => m_objWriterManager.BeginCalendarDuplicateCount(),
				() => m_objWriterManager.EndCalendarDuplicateCount());
		}

		private void RunContactDuplicatePrepass(CDT.Reader.Reader2.IReader2 reader, string fileName, bool isMerge)
		{
			RunDuplicatePrepass(reader, fileName, isMerge, new CheckItemType { bCkhContact = true },
				() => m_objWriterManager.BeginContactDuplicateCount(),
				() => m_objWriterManager.EndContactDuplicateCount());
		}

		private void RunNoteDuplicatePrepass(CDT.Reader.Reader2.IReader2 reader, string fileName, bool isMerge)
		{
			RunDuplicatePrepass(reader, fileName, isMerge, new CheckItemType { bCkhNote = true },
				() => m_objWriterManager.BeginNoteDuplicateCount(),
				() => m_objWriterManager.EndNoteDuplicateCount());
		}

		private void RunJournalDuplicatePrepass(CDT.Reader.Reader2.IReader2 reader, string fileName, bool isMerge)
		{
			RunDuplicatePrepass(reader, fileName, isMerge, new CheckItemType { bCkhJournal = true },
				() => m_objWriterManager.BeginJournalDuplicateCount(),
				() => m_objWriterManager.EndJournalDuplicateCount());
		}

		/// <summary>
		/// The task pre-pass also shows the form's duplicate spinner while it runs and hides it
		/// afterwards.
		/// </summary>
		private void RunTaskDuplicatePrepass(CDT.Reader.Reader2.IReader2 reader, string fileName, bool isMerge)
		{
			RunDuplicatePrepass(reader, fileName, isMerge, new CheckItemType { bCkhTask = true },
				() =>
				{
					if (m_objMainForm != null)
						m_objMainForm.SetDuplicateSpinnerVisible(true);
					m_objWriterManager.BeginTaskDuplicateCount();
				},
				() =>
				{
					m_objWriterManager.EndTaskDuplicateCount();
					if (m_objMainForm != null)
						m_objMainForm.SetDuplicateSpinnerVisible(false);
				});
		}

		// Reads only the given item type from the selected folders so the writer can count duplicates before the real pass.
		private void RunDuplicatePrepass(CDT.Reader.Reader2.IReader2 reader, string fileName, bool isMerge, CheckItemType p_ItemType, Action p_BeginCount, Action p_EndCount)
		{
			string CURR_METH_NAME = "RunDuplicatePrepass";
			// Returns without counting when there is no reader or no filter, so the begin and end
			// calls are both skipped.
			if (reader == null || m_objReaderManager == null || m_objReaderManager.m_objGetScanParams == null)
				return;
			if (m_objReaderManager.m_objGetScanParams.m_objGetParams == null || m_objReaderManager.m_objGetScanParams.m_objGetParams.ObjectFilter == null)
				return;

			FilterOption f_Filter = m_objReaderManager.m_objGetScanParams.m_objGetParams.ObjectFilter;
			// The filter is shared with the main pass, so its item type is swapped for this pass
			// and restored at the end; meanwhile the flag keeps folder completion from adding
			// report rows.
			CheckItemType f_PrevItemType = f_Filter.ObjChkItemType;
			f_Filter.ObjChkItemType = p_ItemType;
			m_bDuplicatePrepass = true;
			p_BeginCount();
			foreach (string paths in m_folderLists)
			{
				try
				{
					if (m_objMainForm.IsStopCliked || m_ProcessStopped)
					{
						break;
					}
					if (m_objMainForm.m_ExcludeJunksFolder && paths.Contains(MessageClass.JunkFolders))
					{
						continue;
					}
					if (m_objMainForm.m_ExcludeDeletedItems && paths.Contains(MessageClass.DeletedItems))
					{
						continue;
					}
					if (paths.ToLower().Contains(MessageClass.FreebusyData))
					{
						continue;
					}
					Folder f_folderObj = null;
					m_FolderList.TryGetValue(paths, out f_folderObj);
					if (f_folderObj == null)
					{
						continue;
					}
					// The match rule repeats the main loops: merge leaves out the file's own
					// entry, join includes it.
					bool f_IsMatch = isMerge
						? (!paths.Equals(fileName) && paths.Contains(fileName))
						: paths.Contains(fileName);
					if (f_IsMatch)
					{
						reader.GetFolderItems(m_objReaderManager.m_objGetScanParams.m_objGetParams, f_folderObj.m_objFolderID);
					}
				}
				catch (Exception p_objEx)
				{
					m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
				}
			}
			// Exceptions inside the loop are logged per folder, so the end call, the flag reset
			// and the filter restore still run after a failing folder.
			p_EndCount();
			m_bDuplicatePrepass = false;
			f_Filter.ObjChkItemType = f_PrevItemType;
		}

		public Dictionary<string, FileStream> f_objdictionary = new Dictionary<string, FileStream>();
		#endregion

		#region JoinPST()
		/// <summary>
		/// Joins every source into one output: after mergePst, each grid row gets a report
		/// generator, a row in the add tab's grid, a writer, tree nodes and a scan through
		/// GetReader, after which its reports are saved and its row marked Completed.
		/// </summary>
		public void JoinPST()
		{
			string CURR_METH_NAME = "JoinPST";
			m_CountFile = 0;
			try
			{
				m_objWriterManager.mergePst();
				foreach (DataGridViewRow OSTrow in m_objMainForm.dataGridView_Display.Rows)
				{
					m_NoOfOSTFile = m_NoOfOSTFile + 1;
					ExportReport = null;
					FailedReport = null;
					m_obj_report = new ReportGenerator();
					// Zero-based, so the second file uses row 1.
					m_FileRowIndex = m_NoOfOSTFile - 1;
					string srcpath = (string)OSTrow.Cells[1].Value;
					m_SrcPath = srcpath;
					m_DestPath = m_objWriterManager.m_strDestPstPath;
					m_SourceFilename = Path.GetFileName(m_SrcPath);
					// The file's row and its reports are named after it.
					m_FileNameReport = m_SourceFilename;
					m_CountFile = m_CountFile + 1;
					// The form is asked, as a grid that has not been shown yet has no window and
					// reports no need to invoke.
					if (m_objMainForm.InvokeRequired)
					{
						// The add tab lists its files in its own grid, where Stop and Completed find them.
						m_objMainForm.Invoke(new Action(() => m_objMainForm.dataGridView_DisplayExport.Rows.Add(m_FileNameReport, 0, 0, m_Status)));
					}

					m_objWriterManager.GetWriter("pst", m_SrcPath, m_DestPath, m_NamingConvention, m_ConventionIndex);
					if (m_objMainForm.InvokeRequired)
					{
						m_objMainForm.dataGridView_DisplayExport.Invoke(new UpdateMergedPSTInfo(UpdateMergedPSTDetails));
					}

					// The output's root node is created first, then a node for this source under
					// it, named without its extension.
					addMainNode(m_objWriterManager.m_strDestPstName);

					string rootName = OSTrow.Cells[1].Value.ToString();
					rootName = Path.GetFileNameWithoutExtension(rootName);
					addRootNodeToTreeView(rootName, 0, m_objWriterManager.m_strDestPstName + "\\" + rootName, m_objWriterManager.m_strDestPstName,0);

					m_objReaderManager.GetReader(srcpath, m_DestPath);
					m_FileCount = m_FileCount + 1;
					// A stop leaves this file's reports unsaved and its row not marked Completed.
					if (m_ProcessStopped)
					{
						break;
					}
					// The percentage reached so far becomes the base for the next file.
					m_completedPercentage = m_iPercentage;
					if (this.ExportReport != null)
						m_obj_report.SaveReport(this.ExportReport);

					if (this.FailedReport != null)
						m_obj_report.SaveReport(this.FailedReport);
					m_objMainForm.Invoke(new Action(() => m_objMainForm.dataGridView_DisplayExport.Rows[m_FileRowIndex].Cells[3].Value = "Completed"));
					m_objWriterManager.m_IWriterObj.Release();
				}
				// processCompleted ends true only when no stop was seen.
				if (m_ProcessStopped)
					m_objMainForm.processCompleted = false;
				else
					m_objMainForm.processCompleted = true;

			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		#endregion

		/// <summary>
		/// Errors from the version check are ignored.
		/// </summary>
		public void CheckOutlook()
		{
			try
			{
				m_objWriterManager.CheckOutlookVersion();
			}
			catch (Exception ex)
			{

			}
		}

		/// <summary>
		/// The PDF path uses the destination's parent directory and the CSV path the destination
		/// itself: with destination "D:\out\x" and source "a.ost", CSV gives
		/// "D:\out\x\Report\Export Report\a.ost.csv" and PDF gives "D:\out\Report\Export
		/// Report\a.ost.pdf". The eleven headers follow the order of the values the completion
		/// handler adds.
		/// </summary>
		public void InitailizeExportReportDetails(string p_str_Source, string p_str_Destination)
		{
			string CURR_METH_NAME = "InitailizeReportDetails";
			try
			{
				List<string> reportValues = new List<string>();
				ExportReport = new ReportDetails();
				if (m_objMainForm.chkBox_ReportFormat.Checked)
				{
					ExportReport.m_format = m_ReportFormat.PDF;
					ExportReport.m_reportPath = System.IO.Path.GetDirectoryName(p_str_Destination) + "\\Report" + "\\" + "Export Report" +
																		  "\\" + p_str_Source + ".pdf";
				}
				else
				{
					ExportReport.m_format = m_ReportFormat.CSV;
					ExportReport.m_reportPath = p_str_Destination + "\\Report" + "\\" + "Export Report"
																			   + "\\" + p_str_Source + ".csv";
				}
				ExportReport.m_Source = p_str_Source;
				ExportReport.m_Destination = p_str_Destination;

				reportValues.Add("Folder Path"); reportValues.Add("Total Item Count");
				reportValues.Add("Mails"); reportValues.Add("Calendar");
				reportValues.Add("Contacts"); reportValues.Add("Distribution List");
				reportValues.Add("Journals"); reportValues.Add("Task");
				reportValues.Add("Notes"); reportValues.Add("Failed Count");
				reportValues.Add("Duplicate Count");
				// m_obj_report must already exist; MergePSTStart and JoinPST create one per file
				// before any folder completes.
				m_obj_report.GenerateReport(ExportReport, reportValues);
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// The source name is always replaced with "Duplicate", so every run writes to the same CSV
		/// path. This uses m_obj_duplicateReport, which MergePSTStart creates.
		/// </summary>
		public void InitializeDuplicateItemsReport(string p_str_Source, string p_str_Destination)
		{
			string CURR_METH_NAME = "InitializeDuplicateItemsReport";
			try
			{
				p_str_Source = "Duplicate";
				List<string> reportValues = new List<string>();
				DuplicateItemsReport = new ReportDetails();
				{
					DuplicateItemsReport.m_format = m_ReportFormat.CSV;
					DuplicateItemsReport.m_reportPath = p_str_Destination + "\\Report" + "\\" + "Duplicate Report" + "\\" + p_str_Source + ".csv";
				}
				DuplicateItemsReport.m_ReportType = ReportType.DuplicateReport;
				DuplicateItemsReport.m_Source = p_str_Source;
				DuplicateItemsReport.m_Destination = p_str_Destination;
				reportValues.Add("FileName");
				reportValues.Add("FolderName");
				reportValues.Add("Subject");
				reportValues.Add("Sender Address");
				m_obj_duplicateReport.GenerateReport(DuplicateItemsReport, reportValues);
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Same path rule as the export report, under a "Fail Report" folder, with three columns:
		/// folder path, type and subject.
		/// </summary>
		public void InitailizeFailReportDetails(string p_str_Source, string p_str_Destination)
		{
			string CURR_METH_NAME = "InitailizeReportDetails";
			try
			{
				List<string> reportValues = new List<string>();
				FailedReport = new ReportDetails();
				if (m_objMainForm.chkBox_ReportFormat.Checked)
				{
					FailedReport.m_format = m_ReportFormat.PDF;
					FailedReport.m_reportPath = System.IO.Path.GetDirectoryName(p_str_Destination) + "\\Report" + "\\" + "Fail Report" +
																		  "\\" + p_str_Source + ".pdf";
				}
				else
				{
					FailedReport.m_format = m_ReportFormat.CSV;
					FailedReport.m_reportPath = p_str_Destination + "\\Report" + "\\" + "Fail Report"
																			   + "\\" + p_str_Source + ".csv";
				}
				FailedReport.m_ReportType = ReportType.FailReport;
				FailedReport.m_Source = p_str_Source;
				FailedReport.m_Destination = p_str_Destination;

				reportValues.Add("Folder Path");
				reportValues.Add("Type"); reportValues.Add("Subject");

				m_obj_report.GenerateReport(FailedReport, reportValues);
			}
			catch (Exception p_objEx)
			{
				m_objLogFile.Error(CLASS_NAME + " ->" + CURR_METH_NAME, p_objEx);
			}
		}

		/// <summary>
		/// Stored in TreeNode.Tag by the mailbox and folder handlers. Mailbox nodes put the mailbox
		/// ID in ParentID and Name and the mailbox name in Path; folder nodes fill all four from
		/// the folder.
		/// </summary>
		internal class TagProperties
		{
			internal CDT.SysMessagingItems.FolderID FolderID;
			internal string ParentID;
			internal string Path;
			internal string Name;
		}
	}
}
