/*
 * Runs a search on a new thread: Search stores the board, clears the result and starts ThreadRun,
 * and callers poll GetResult, which stays null until the thread stores its move under a lock on
 * _AI.
 */
using System.Threading;

using checker;

public class MHOAIThread
{
    private MHOISearch _AI;
    private ZENMEZOMove _Result;
    private ZENMEZOBoard _Root;

    public MHOAIThread(MHOISearch ai_)
    {
        _AI = ai_;
        _Result = null;
    }
    public int FindBestScore(ZENMEZOBoard board)
    {
        return (_AI as ZENMEZOBaseNegamax).FindBestScore(board, 4);
    }
    public void Search(ZENMEZOBoard board)
    {
        _Result = null;
        _Root = board;
        var th = new Thread(ThreadRun);
        th.Start();
    }
    public ZENMEZOMove GetResult()
    {
        lock (_AI)
        {
            return _Result;
        }
    }
    private void ThreadRun()
    {
        var t = _AI.Search(_Root);
        lock (_AI)
        {
            _Result = t;
        }
    }
};
