/*
 * Members a configuration dialog provides so CommBase can bind to it, refresh it, report run state
 * and marshal calls.
 */
using System;

namespace CommunBase.Interfaces
{
    public interface IDlgCommunCfg
    {
        void SetCommun(object anyObject);
        void ChangeData();
        void ChangeState(bool run);
        void Show();
        void Hide();
        void Dispose();
        bool Visible { get; set; }
        IAsyncResult BeginInvoke(Delegate anyDelegate);
    }
}
