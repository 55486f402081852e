using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;

namespace Zennenex.WaferDetect.Common
{
    public static class AsyncMessagebox
    {
        private static readonly BlockingCollection<string> Messages = new BlockingCollection<string>();

        /// <summary>
        /// 提示框在同一个后台线程上依次弹出: under Mono, boxes drawn on several threads at once
        /// corrupt the drawing library's memory.
        /// </summary>
        static AsyncMessagebox()
        {
            var thread = new Thread(() =>
            {
                foreach (var msg in Messages.GetConsumingEnumerable()) MessageBox.Show(msg);
            }) {IsBackground = true};
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// 弹出提示框，不阻塞调用者
        /// </summary>
        public static void ShowMsgAsync(string msg)
        {
            Messages.Add(msg);
        }
    }
}
