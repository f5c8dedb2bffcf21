using System;
using System.Drawing;
using System.Windows.Forms;

namespace LANNOTRA
{
    // Example <host> <port> <channels>: a window with the DI counter panel of that module, read once a second.
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // Without a subscriber EventCenter.Raise drops every report, so module errors would go
            // unseen.
            EventCenter.Report += (msg, title) => MessageBox.Show(msg, title);
            // Arguments are host, port and channel count; a missing or non-numeric one throws
            // before any window opens.
            CIO io = new CIO(args[0], int.Parse(args[1]), int.Parse(args[2]));
            DICntCtrl ctrl = new DICntCtrl(io, false, false);
            Form form = new Form();
            // Mono's default font (DejaVu Sans) is too tall for the 21-pixel Clear buttons to draw their text;
            // Arial resolves to Liberation Sans there.
            form.Font = new Font("Arial", 8.25F);
            form.Controls.Add(ctrl);
            // The window takes the panel's size as it stands once added.
            form.ClientSize = ctrl.Size;
            Timer timer = new Timer();
            timer.Interval = 1000;
            // A Windows Forms timer ticks on the UI thread, so UpdateCnt may set control text
            // directly.
            timer.Tick += (sender, e) => ctrl.UpdateCnt();
            timer.Start();
            Application.Run(form);
        }
    }
}
