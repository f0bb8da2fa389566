/*
 * Counts ticks since the last input and since the last reset. It reports true once either count
 * passes its limit, and at that point both counts go back to zero. Tick advances both counts,
 * Input zeroes only the input count after checking, and Rebase sets new limits and restarts
 * counting.
 */
using Autodesk.Inventor.InvAIRLookResources;


using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;

namespace Autodesk.Inventor.InvAIRLookContent
{
    /////////////////////////////////////////////////////////////////////////////
    /// A delay timer
    /// 
    public class MonitorDelay
    {
        public MonitorDelay(int maxLastInput, int maxLastReset)
        {
            Reset();
            _maxLastInput = maxLastInput;
            _maxLastReset = maxLastReset;
        }

        public bool Input()
        {
            // The check runs before the input count is zeroed, so an input that arrives after too
            // long an idle spell still reports true.
            bool retval = ReturnCondition();
            _countSinceLastInput = 0;
            return retval;
        }


        public bool Tick()
        {
            _countSinceLastInput++;
            _countSinceReset++;
            return ReturnCondition();
        }


        public void Reset()
        {
            _countSinceReset = 0;
            _countSinceLastInput = 0;
        }

        public void Rebase(int maxSinceLastInput, int maxSinceLastReset)
        {
            _maxLastInput = maxSinceLastInput;
            _maxLastReset = maxSinceLastReset;
            Reset();
        }

        public bool IsZero()
        {
            return (_countSinceReset == 0 && _countSinceLastInput == 0);
        }

        private bool ReturnCondition()
        {
            // The test is strictly greater. With maxLastInput 3, Tick returns false on ticks 1 to
            // 3 and true on tick 4, then counting starts again from zero.
            bool retval = _countSinceReset > _maxLastReset || _countSinceLastInput > _maxLastInput;
            if (retval == true)
            {
                Reset();
            }
            return retval;
        }

        private int _countSinceReset;
        private int _countSinceLastInput;
        private int _maxLastInput;
        private int _maxLastReset;          //The number of hits to test where we need to return "reset" event.             
    }
}
