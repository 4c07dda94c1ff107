/*
 * Checks a user name and password against a remote login page and reports the result through
 * DialogResult, the App's message text and the MessageBoxChange event. OKButton_Click checks that
 * both fields are filled, then Connect sends an asynchronous GET whose reply arrives in
 * webClient_OpenReadCompleted. Only a reply body of exactly "success" counts as a login: it closes
 * the dialog with true and saves the credentials to isolated storage. Any other body closes the
 * dialog with false. A transport error only shows a message box and leaves the dialog open.
 */
namespace GIFSlideshow
{
    using System;
    using System.IO;
    using System.IO.IsolatedStorage;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Resources;

    public partial class Login : ChildWindow
    {
        private IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;               // 获取存贮字典句柄
        
        private EventArgs messageArgs = new EventArgs();     // 消息事件
        public string strValue = "";              // 消息内容
        
        /// <summary>
        /// 消息对话框事件
        /// </summary>
        public event EventHandler<EventArgs> MessageBoxChange;

        /// <summary>
        /// 初始化Login
        /// </summary>
        public Login()
        {
            this.InitializeComponent();
            Title = (System.Windows.Application.Current as App).strbinding.strLogin;    // 窗口显示标题
        }

        /// <summary>
        /// 是否需要重新登陆
        /// </summary>
        public bool _bIsNeedResetLogin { get; set; }

        /// <summary>
        /// 采用Http连接
        /// </summary>
        private bool _bIsConnectHttp;
        
        /// <summary>
        /// 连接服务器，验证用户名和密码
        /// </summary>
        public void Connect(string strUserName, string strUserPassword)
        {
            // Both values are percent-escaped and null becomes empty, so characters such as & or =
            // in a password cannot split the query.
            string strparameter = string.Format("?username={0}&password={1}", Uri.EscapeDataString(strUserName ?? ""), Uri.EscapeDataString(strUserPassword ?? ""));    // 字符串打包
            Uri uri = new Uri("http://www.gallery-login.example/social-galleries/index.php/login2/" + strparameter, UriKind.Absolute);    // 登陆路径
            
            WebClient webClient = new WebClient();
            webClient.OpenReadCompleted +=  new OpenReadCompletedEventHandler(this.webClient_OpenReadCompleted);
            // Returns at once; the reply is handled only in the completion callback.
            webClient.OpenReadAsync(uri);
        }

        /// <summary>
        /// 启动webclient的回调，核对回调数据
        /// </summary>
        /// <param name="sender">data.</param>
        /// <param name="e">e.</param>
        private void webClient_OpenReadCompleted(object sender, OpenReadCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                StreamReader reader = new StreamReader(e.Result);
                string allResult = reader.ReadToEnd();
                reader.Close();
                // The comparison is exact and case-sensitive, so a body with trailing whitespace
                // or a newline counts as a failure.
                if (allResult == "success")
                {
                    // The saved credentials are read from the text boxes when the reply arrives,
                    // not taken from the arguments passed to Connect.
                    string strUserName = txtUser.Text;                              // 获取用户名
                    string strPassword = txtPass.Password;                         // 获取用户密码
                    
                    _bIsNeedResetLogin = false;                                // 重置登陆标志
                    // Setting DialogResult closes the ChildWindow, but the rest of this handler
                    // still runs to raise the event and write the file.
                    this.DialogResult = true;
                    _bIsConnectHttp = false;
                    strValue = "Login Successful, You may click save \nbutton to save your photo.";        // 信息显示
                    (System.Windows.Application.Current as App)._AppMessageContent = (System.Windows.Application.Current as App).strbinding.strLoginSuccess;

                    // The event is raised with Invoke directly, so a handler must be attached
                    // before a login completes, or a NullReferenceException is thrown.
                    MessageBoxChange.Invoke(this, messageArgs);

                    // 将用户名和密码写到存储文件中
                    using (IsolatedStorageFile statefile = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // FileMode.Create truncates any existing Data.txt, so the file holds only
                        // the latest successful login, as the single line
                        // "UserName:<name>;Password:<password>;".
                        using (IsolatedStorageFileStream statefilestream = new IsolatedStorageFileStream("Data.txt", FileMode.Create, statefile))
                        {
                            using (StreamWriter statefilewriter = new StreamWriter(statefilestream))
                            {
                                string strData = "UserName:" + strUserName + ";" + "Password:" + strPassword + ";";
                                statefilewriter.WriteLine(strData);
                                statefilewriter.Close();

                                statefile.Dispose();
                            }
                        }
                    }
                }
                else
                {
                    _bIsNeedResetLogin = true;                                // 重置登陆标志
                    _bIsConnectHttp = false;                                    // 出错，后台验证错误
                    strValue = "Username and/or password is wrong.\nmake sure you received your email \nand activate your account.";
                    (System.Windows.Application.Current as App)._AppMessageContent = (System.Windows.Application.Current as App).strbinding.strLoginFailed;

                    this.MessageBoxChange.Invoke(this, messageArgs);
                    this.DialogResult = false;
                }
            }
            else
            {
                // The flags and DialogResult are left untouched, so the dialog stays open for
                // another try.
                MessageBox.Show(e.Error.Message);
            }
        }
        
        // 当用户单击“确定”按钮时执行。     
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            // The user name is checked before the password, so each click shows at most one
            // message, and either empty field stops the request.
            if (txtUser.Text == "")
            {
                string strMessage = (System.Windows.Application.Current as App).strbinding.strUserNameError;
                MessageBox.Show(strMessage);
                return;
            }
            else
            {
                if (txtPass.Password == "")
                {
                    string strMessage = (System.Windows.Application.Current as App).strbinding.strUserPasswordError;
                    MessageBox.Show(strMessage);
                    return;
                }
            }

            Connect(txtUser.Text, txtPass.Password);
        }

        // 当用户单击“取消”按钮时执行。        
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
