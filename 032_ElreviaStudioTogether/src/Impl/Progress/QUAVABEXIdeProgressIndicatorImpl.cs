/*
 * Creates progress objects for the IDE; the shorter overloads default to no delay and no
 * animation, and every call returns a new independent progress instance.
 */
using System;
using Elrevia.Together.OpenAPI3.IDECore.Progress;

namespace Elrevia.Studio.Together.Impl.Progress
{
  internal class QUAVABEXIdeProgressIndicatorImpl : IIdeProgressIndicator
  {
    public QUAVABEXIdeProgressIndicatorImpl()
    {
    }
    #region IIdeProgressIndicator Members

    public IIdeProgress Start(bool cancelable, int total, string messageFormat)
    {
      // A delay of 0 means a cancelable progress dialog is shown immediately on creation.
      return Start(cancelable, total, messageFormat, 0, false);
    }

    public IIdeProgress Start(bool cancelable, int total, string messageFormat, int delay)
    {
      return Start(cancelable, total, messageFormat, delay, false);
    }

    public IIdeProgress Start(bool cancelable, int total, string messageFormat, int delay, bool animated)
    {
      QUAVABEXIdeProgressImpl newQUAVABEXIdeProgress = new QUAVABEXIdeProgressImpl(cancelable, total, messageFormat, delay, animated);
      return newQUAVABEXIdeProgress;
    }
    #endregion
  }
}
