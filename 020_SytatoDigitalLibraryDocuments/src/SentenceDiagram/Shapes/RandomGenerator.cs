/*
 * Shares one process-wide Random through a single instance and serializes every Next call behind a
 * lock, because System.Random is not safe for concurrent use.
 */
using System;

namespace Sytato.DigitalLibrary.Documents.SentenceDiagram.Shapes
{
    internal sealed class RandomGenerator
    {
        private static readonly RandomGenerator s_instance = new RandomGenerator();
        private readonly Random m_random;
        private readonly object m_objLock;

        public static RandomGenerator Instance { get { return s_instance; } }

        private RandomGenerator()
        {
            m_random = new Random();
            m_objLock = new object();
        }

        public int Next()
        {
            lock (m_objLock)
            {
                return m_random.Next();
            }
        }
    }

}
