/*
 * Runs a TCISearch on a background thread so the caller can poll for its move. Search starts a new
 * thread each call, and GetResult reads null until that thread stores the move under a lock on the
 * search object.
 */
using System.Threading;

using checker;

public class TCAIThread
{
    private TCISearch _AI;
    private Move _Result;
    private Board _Root;

    public TCAIThread(TCISearch ai_)
    {
        _AI = ai_;
        _Result = null;
    }
    public int FindBestScore(Board board)
    {
        return (_AI as TCBaseNegamax).FindBestScore(board, 4);
    }
    public void Search(Board board)
    {
        // Clearing first makes GetResult report null until this search's thread has finished.
        _Result = null;
        _Root = board;
        var th = new Thread(ThreadRun);
        th.Start();
    }
    public Move GetResult()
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
