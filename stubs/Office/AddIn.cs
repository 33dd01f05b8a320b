// Stand-in for the add-in base of the VSTO runtime (Microsoft.Office.Tools.AddInBase) and for what it hands
// an Excel add-in (Microsoft.Office.Tools.Excel.ApplicationFactory). The VSTO runtime needs Office and no
// registry serves it. Load and Unload are what Excel does to the add-in: the host program
// (stubs/ExcelHost) and the tests call them.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Tools.Ribbon;

namespace Microsoft.Office.Tools.Excel
{
    /// <summary>
    /// The running Excel and the ribbon factory, as the VSTO runtime hands them to the add-in.
    /// </summary>
    public class ApplicationFactory
    {
        private readonly RibbonFactory _ribbonFactory = new RibbonFactory();

        public ApplicationFactory(Interop.Excel.Application application)
        {
            Application = application;
        }

        internal Interop.Excel.Application Application { get; }

        public RibbonFactory GetRibbonFactory()
        {
            return _ribbonFactory;
        }
    }
}

namespace Microsoft.Office.Tools
{
    public abstract class AddInBase
    {
        private readonly Excel.ApplicationFactory _factory;

        protected AddInBase(Excel.ApplicationFactory factory, IServiceProvider serviceProvider, string primaryCookie, string identifier)
        {
            _factory = factory;
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        protected virtual void Initialize()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected void OnStartup()
        {
            Startup?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Both arguments are ignored here and the factory's application is always returned. The
        /// VSTO runtime uses them to look up the host item.
        /// </summary>
        protected T GetHostItem<T>(Type type, string primaryCookie)
        {
            return (T)(object)_factory.Application;
        }

        /// <summary>
        /// The ribbons of the add-in's assembly, one of each.
        /// </summary>
        protected virtual RibbonBase[] CreateRibbonObjects()
        {
            return GetType().Assembly.GetTypes()
                .Where(type => typeof(RibbonBase).IsAssignableFrom(type) && !type.IsAbstract)
                .Select(type => (RibbonBase)Activator.CreateInstance(type, true))
                .ToArray();
        }

        /// <summary>
        /// Excel loads the add-in: the add-in starts, then its ribbons are created and shown.
        /// </summary>
        /// <returns>the add-in's ribbons.</returns>
        public IList<RibbonBase> Load()
        {
            Initialize();
            FinishInitialization();
            var ribbons = CreateRibbonObjects();
            foreach (var ribbon in ribbons)
            {
                ribbon.Show();
            }
            return ribbons;
        }

        /// <summary>
        /// Excel closes: the add-in shuts down.
        /// </summary>
        public void Unload()
        {
            Shutdown?.Invoke(this, EventArgs.Empty);
        }
    }
}
