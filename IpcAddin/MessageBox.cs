/*
 * Buffers coordinates per element id and flushes them on a timer. AddMessage replaces any earlier
 * entry for the same element. On each interval, the timer thread copies the buffered values,
 * passes them to SendMessagesCallback and empties the buffer. Both paths lock the dictionary, so
 * adds wait while a batch is being sent. The timer starts in the constructor, so the callback has
 * to be set before the first interval ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calsarix.Contracts.Communication;

namespace Calsarix.Communication
{
    class MessageBox
    {
        #region Constants

        /// <summary>
        /// default sending interval in milliseconds = 5 seconds
        /// </summary>
        private const int DefaultInterval = 5000;

        #endregion

        #region Fields

        System.Timers.Timer sendingTimer;

        #endregion

        #region Properties

        /// <summary>
        /// Keyed by message.Element.Id.
        /// </summary>
        public Dictionary<int, Coordinates> Messages { get; private set; }
        public Action<Coordinates[]> SendMessagesCallback { get; set; }

        #endregion

        public MessageBox() : this(DefaultInterval) { }
        public MessageBox(int sendingInterval)
        {
            Messages = new Dictionary<int, Coordinates>();
            sendingTimer = new System.Timers.Timer(sendingInterval);
            sendingTimer.Elapsed += sendingTimer_Elapsed;
            sendingTimer.Start();
        }

        

        public void AddMessage(Coordinates message)
        {
            lock (Messages)
            {
                // Removing and then adding acts as a replace. For example, two adds for element 7
                // within one interval send only the second.
                if (Messages.ContainsKey(message.Element.Id))
                    Messages.Remove(message.Element.Id);
                Messages.Add(message.Element.Id, message);
            }
        }

        public void Stop()
        {
            // Stopping prevents further ticks. Entries still buffered are not sent.
            sendingTimer.Stop();
        }

        void sendingTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // the timer calls in on a thread of its own, while coordinates are added
            lock (Messages)
            {
                // An interval with nothing buffered skips the callback.
                if (Messages.Count == 0) return;
                var messagesToSend = Messages.Select(m => m.Value).ToArray();
                // The callback runs inside the lock, so its duration blocks AddMessage. If it
                // throws, Clear is skipped and the same entries are sent again on the next tick.
                SendMessagesCallback(messagesToSend);
                Messages.Clear();
            }
        }
    }
}
