/*
 * Holds one opened resource for the Lorvinix driver: the driver, its id and version, the full and
 * lite native core data, and a text-segment index manager. The constructor wraps both core-data
 * pointers and the index manager in owning handles, and the accessors return raw pointers or the
 * manager without transferring ownership. The image loader and data-type options are read from the
 * full core data through Module1. Dispose(true) runs DisposeCore, then base.Dispose(true), then
 * releases the index manager, the lite data and finally the full data. Each step sits in a finally
 * block, so a throwing step does not stop the later ones.
 */
using System;
using ClrUtil;
namespace Sytato.DigitalLibrary.Lorvinix
{
    using global::System;
    using global::System.Collections;
    using global::System.Collections.Generic;
    using global::System.Data;
    using global::System.Diagnostics;
    using global::System.Runtime.CompilerServices;
    using global::System.Runtime.ExceptionServices;
    using global::System.Runtime.InteropServices;
    using global::System.Runtime.InteropServices.ComTypes;
    using global::System.Windows;
    using global::System.Windows.Controls;
    using global::System.Windows.Controls.Primitives;
    using global::System.Windows.Data;
    using global::System.Windows.Documents;
    using global::System.Windows.Media;
    using global::System.Windows.Media.Effects;
    using global::System.Windows.Shapes;
    using global::Sytato.DigitalLibrary.Resources.Core;
    using global::Sytato.Utility;
    using ResourceCore = global::Sytato.DigitalLibrary.Resources.Core.ResourceCore;
    using Resource = global::Sytato.DigitalLibrary.Resource;

    internal sealed class LorvinixResourceCore : global::Sytato.DigitalLibrary.Resources.Core.ResourceCore
    {
        private global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDriver m_driver;
        private string m_strResourceId;
        private string m_strVersion;
        private readonly global::ClrUtil.ResourceCoreDataHandle m_npCoreData;
        private readonly global::ClrUtil.ResourceCoreDataHandle m_npCoreDataLite;
        private readonly global::msclr.TextSegmentIndexHandle m_indexManager;
        private bool m_bInitialized;
        /// <summary>
        /// Takes ownership of the opened book's core data (full and lite) and of its text-segment index manager.
        /// </summary>
        internal unsafe LorvinixResourceCore(global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDriver driver, string strResourceId, string strVersion, global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* pCoreData, global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* pCoreDataLite, global::Sytato.SearchEngine.Resource.TextSegmentIndexManager indexManager)
        {
            m_driver = driver;
            m_strResourceId = strResourceId;
            m_strVersion = strVersion;
            // From here the handles own the pointers and free them when this core is disposed, so
            // the caller must not free them.
            m_npCoreData = new global::ClrUtil.ResourceCoreDataHandle(pCoreData);
            m_npCoreDataLite = new global::ClrUtil.ResourceCoreDataHandle(pCoreDataLite);
            m_indexManager = new global::msclr.TextSegmentIndexHandle(indexManager);
            m_bInitialized = true;
        }
        /// <summary>
        /// Each call returns a new LorvinixResource that wraps this core.
        /// </summary>
        protected sealed override global::Sytato.DigitalLibrary.Resource CreateShim()
        {
            // Callers get a fresh wrapper on every call and cannot rely on getting the same object
            // twice.
            return new global::Sytato.DigitalLibrary.Lorvinix.LorvinixResource(this);
        }
        internal unsafe global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceDriver GetDriver()
        {
            return m_driver;
        }
        internal unsafe string ResourceId
        {
            get { return m_strResourceId; }
        }
        internal unsafe string Version
        {
            get { return m_strVersion; }
        }
        internal unsafe global::Sytato.SearchEngine.Resource.TextSegmentIndexManager GetIndexManager()
        {
            return m_indexManager.@get();
        }
        /// <summary>
        /// The pointer stays owned by m_npCoreData and is valid only until this core is disposed.
        /// </summary>
        internal unsafe global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* GetCoreData()
        {
            return m_npCoreData.GetPtr();
        }
        internal unsafe global::Sytato.DigitalLibrary.Lorvinix.LorvinixResourceCoreData* GetCoreDataLite()
        {
            return m_npCoreDataLite.GetPtr();
        }
        internal unsafe global::ISinaiImageLoader* GetImageLoader()
        {
            // Reads from the full core data (m_npCoreData), not from the lite copy.
            return global::Module1.GetImageLoader(global::ClrUtil.ResourceCoreDataHandle.op_MemberSelection(m_npCoreData));
        }
        internal unsafe global::Sytato.DigitalLibrary.Lorvinix.DataTypeOptions* GetDataTypeOptions()
        {
            return global::Module1.GetDataTypeOptions(global::ClrUtil.ResourceCoreDataHandle.op_MemberSelection(m_npCoreData));
        }
        /// <summary>
        /// Empty, so the first step of Dispose(true) currently does nothing.
        /// </summary>
        public void DisposeCore()
        {
        }
        [global::System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptionsAttribute]
        protected sealed override void Dispose([global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
            // The nested finally blocks fix the teardown order: the base class is disposed before
            // the index manager, lite data and full data are released.
            if (disposing)
                try
                {
                    DisposeCore();
                }
                finally
                {
                    try
                    {
                        base.Dispose(true);
                    }
                    finally
                    {
                        try
                        {
                            m_indexManager.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                m_npCoreDataLite.Dispose();
                            }
                            finally
                            {
                                try
                                {
                                    m_npCoreData.Dispose();
                                }
                                finally
                                {
                                }
                            }
                        }
                    }
                }
            else
                base.Dispose(false);
        }
    }
}
