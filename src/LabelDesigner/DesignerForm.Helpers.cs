/*
 * Holds helper types for the designer form: a state machine that uploads text content with a PUT
 * to the label API, and small context objects whose methods run as task continuations or
 * callbacks. CheckRemoteFileAsync and OnRemoteCheckCompleted work as a pair. The first takes the
 * form's file lock and checks that the settings' file still exists, either locally or with a HEAD
 * request. The second releases the lock and asks the user what to do if the file is gone. The
 * version and error contexts pass a finished task's result or exception on to the form.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
	internal partial class DesignerForm : UsageTrackingForm
	{
		private delegate void UpdateAvailableHandler(System.Version latest, bool showMessageIfNoUpdateAvailable);

		private sealed partial class UploadHelper
		{
			/// <summary>
			/// Carries one upload across its await. State -1 means running, 0 means suspended on
			/// the send, and -2 means finished. Builder calls MoveNext again when the send
			/// completes.
			/// </summary>
			private struct UploadStateMachine : IAsyncStateMachine
			{
				public int State;

				public AsyncTaskMethodBuilder Builder;

				public UploadHelper Owner;

				private HttpRequestMessage request;

				private TaskAwaiter<HttpResponseMessage> awaiter;

				void IAsyncStateMachine.MoveNext()
				{
					int state = State;
					UploadHelper helper = Owner;
					try
					{
						// The request is built only on the first entry; after resuming in state 0,
						// the stored request is reused.
						if (state != 0)
						{
							request = new HttpRequestMessage(HttpMethod.Put, LabelApi.BaseUrl + StringTable.DecodeString(56085) + helper.RemoteName);
						}
						try
						{
							TaskAwaiter<HttpResponseMessage> currentAwaiter;
							if (state != 0)
							{
								request.Content = new StringContent(helper.Content);
								currentAwaiter = LabelApi.SendAsync(request).GetAwaiter();
								if (!currentAwaiter.IsCompleted)
								{
									// The state and awaiter are saved before suspending so that
									// the resumed call takes the else branch and reads the
									// response from the stored awaiter.
									state = (State = 0);
									awaiter = currentAwaiter;
									Builder.AwaitUnsafeOnCompleted(ref currentAwaiter, ref this);
									return;
								}
							}
							else
							{
								currentAwaiter = awaiter;
								awaiter = default(TaskAwaiter<HttpResponseMessage>);
								state = (State = -1);
							}
							HttpResponseMessage response = currentAwaiter.GetResult();
							if (response != null)
							{
								response.Dispose();
							}
						}
						finally
						{
							// The finally also runs on the early return while suspended, so a
							// negative state is required before disposing; otherwise the pending
							// request would be disposed.
							if (state < 0 && request != null)
							{
								request.Dispose();
							}
						}
						request = null;
					}
					catch (Exception exception)
					{
						// Any exception, including one from the send, completes the builder's task
						// as faulted.
						State = -2;
						Builder.SetException(exception);
						return;
					}
					State = -2;
					Builder.SetResult();
				}

				void IAsyncStateMachine.SetStateMachine(IAsyncStateMachine stateMachine)
				{
					Builder.SetStateMachine(stateMachine);
				}
			}
		}

		private sealed class ErrorDisplayContext
		{
			public Task<bool> CheckTask;

			public DesignerForm Owner;

			internal void ShowErrorState()
			{
				Owner.pageLabel.Text = StringTable.DecodeString(53880);
				Owner.pageLabel.BackColor = System.Drawing.Color.Red;
				log.Error(StringTable.DecodeString(53891), CheckTask.Exception);
				// Matches of the decoded pattern are removed from the innermost exception's
				// message before it becomes the tooltip.
				string text = Regex.Replace(CheckTask.Exception.GetBaseException().Message, StringTable.DecodeString(53992), "");
				Owner.pageLabel.ToolTipText = text + StringTable.DecodeString(53999);
				Owner.cursorLabel.Visible = (Owner.cursorLabel.Enabled = true);
			}
		}

		private sealed class VersionCheckContext
		{
			public DesignerForm Owner;

			public bool ShowMessageIfNoUpdate;

			internal void OnVersionTaskCompleted(Task<System.Version> versionTask)
			{
				// This blocks the continuation's thread for one second. If versionTask faulted,
				// Result then throws an AggregateException.
				Thread.Sleep(1000);
				Owner.HandleLatestVersion(versionTask.Result, ShowMessageIfNoUpdate);
			}
		}

		private sealed class TabHitTestContext
		{
			public TabControl Tabs;

			public MouseEventArgs Mouse;

			/// <summary>
			/// The page argument is ignored; only the tab header rectangle at index is tested
			/// against the mouse location.
			/// </summary>
			internal bool IsTabHit(TabPage page, int index)
			{
				System.Drawing.Rectangle tabRect = Tabs.GetTabRect(index);
				return tabRect.Contains(Mouse.Location);
			}
		}

		private sealed class UpdatePromptContext
		{
			public DesignerForm Owner;

			public DesignerForm.UpdateSettings Settings;

			public TabPage Page;

			public MethodInvoker ClosePageInvoker;

			public MethodInvoker ResetSettingsInvoker;

			internal async Task<bool> CheckRemoteFileAsync()
			{
				// The lock taken here is released only in OnRemoteCheckCompleted, so that
				// continuation must always follow this call.
				Owner.fileLock.Wait();
				// With no dialog active, the file is reported as present and no prompt follows.
				if (!Owner.isDialogActive)
				{
					return true;
				}
				if (LabelApi.IsRemotePath(Settings.FilePath))
				{
					string remoteName = LabelApi.GetRemoteName(Settings.FilePath);
					using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, LabelApi.BaseUrl + StringTable.DecodeString(56085) + remoteName))
					{
						try
						{
							using (await LabelApi.SendAsync(request))
							{
								return true;
							}
						}
						catch (ApiRequestException ex)
						{
							// A 404 means the remote file is missing. A missing status code reads
							// as 0, and any other API error is rethrown and faults the task.
							if (ex.StatusCode.GetValueOrDefault() == (int)HttpStatusCode.NotFound)
							{
								return false;
							}
							throw;
						}
					}
				}
				return File.Exists(Settings.FilePath);
			}

			internal void OnRemoteCheckCompleted(Task<bool> checkTask)
			{
				// The flag is cleared and the lock released before the result is examined, so a
				// faulted check still frees the lock.
				Owner.isDialogActive = false;
				Owner.fileLock.Release();
				if (checkTask.IsFaulted)
				{
					log.Error(StringTable.DecodeString(53647), checkTask.Exception);
					return;
				}
				if (checkTask.Result)
				{
					return;
				}
				DialogResult dialogResult = MessageBox.Show(StringTable.DecodeString(53758) + Settings.FilePath + StringTable.DecodeString(53779), null, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				if (dialogResult == DialogResult.No)
				{
					// Each invoker is created once and then cached; it runs on the form's thread.
					// No closes the page, and Yes clears the path and the source.
					Program.InvokeIfRequired(Owner, ClosePageInvoker ?? (ClosePageInvoker = new MethodInvoker(ClosePage)));
				}
				else if (dialogResult == DialogResult.Yes)
				{
					Program.InvokeIfRequired(Owner, ResetSettingsInvoker ?? (ResetSettingsInvoker = new MethodInvoker(ResetSettings)));
				}
			}

			internal void ClosePage()
			{
				Owner.CloseTabPage(Page, true);
			}

			internal void ResetSettings()
			{
				Settings.FilePath = null;
				Settings.SetSource(null);
			}
		}
	}
}
