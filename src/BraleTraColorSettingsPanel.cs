#region Namespace
using System;
using System.Drawing;
using System.Threading;
using System.ComponentModel;
using System.Windows.Forms;
using RaltaLia;
using RaltaLia.Windows.Forms;
using RaltaLia.Windows.GuiComponents;
using RaltaLia.Localization;
using RaltaLia.Instruments.BraleTra;
using System.Reflection;
using System.Resources;
#endregion

namespace RaltaLia.Instruments.BraleTra
{
    /// <summary>
	/// Permet de mettre à jour les settings liés aux couleurs de l'application.
	/// </summary>
	public class BraleTraColorSettingsPanel : LVSettingsPanel, RaltaLia.Localization.ITranslatableContainer
	{
		#region Variables internes
		private LVLanguagePropertyProvider languageProvider;	
        private IContainer components;
        #endregion

        #region Constructeur
        /// <summary>
        /// Constructeur.
        /// </summary>
        public BraleTraColorSettingsPanel()
		{
			InitializeComponent();
			// The provider must be registered for this panel before SetLanguage so the translation
			// can find it.
			LVLanguage.LanguagePropertyProviderHashtable.Add( this, this.languageProvider );
			// Starts in the current UI culture, e.g. "fr-CA".
			this.SetLanguage( Thread.CurrentThread.CurrentUICulture.Name );		
		}
		#endregion Constructor

		#region Fonction Membre
		/// <summary>
		/// Permet de modifier le tri des éléments. (Catégorie, Alphabétique).
		/// </summary>
		/// <param name="sort">Le type de tri.</param>
		public void SortColorSettings(PropertySort sort)
		{
			propertyGrid.PropertySort = sort;
			// The grid is rebuilt so the new sort takes effect; the returned bag is not used here.
			InitializePropertyGrid();
		}

		/// <summary>
		/// Libère toutes les ressources utilisées par le <see cref="Form"/>.
		/// </summary>
		/// <param name="bDisposing">Indique si on libère les ressource non-managées.</param>
        protected override void Dispose(bool bDisposing)
        {
            // components is created in InitializeComponent and owns languageProvider, so disposing
            // it also releases the provider.
            if (bDisposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(bDisposing);
        }

		/// <summary>
		/// Permet de redéfinir le chargement des paramètres pour le PropertyGrid.
		/// </summary>
		/// <returns>Les paramètres de couleur, ou null si le module n'existe pas encore.</returns>
		protected override PropertyBag InitializePropertyGrid()
        {
			//Le module peut ne pas encore exister
			if (BraleTra.GetApp() != null && BraleTra.GetApp().Module != null)
			{
				// Only settings in the "Color" category of the module's ColorSettings are shown.
				PropertyBag bagForm = new PropertyBag();
				this.ActivateSection(BraleTra.GetApp().Module.ColorSettings, bagForm, new LVSettingCategory("Color"));
				return bagForm;
			}
			// No app or module yet: nothing to show.
			return null;
        }

		/// <summary>
		/// Traite le changement d'un setting.
		/// </summary>
		/// <param name="sender">Pas utilisé</param>
		/// <param name="e">Pas utilisé</param>
		protected void OnSettingChanged(object sender, System.EventArgs e)
		{
		}
		#endregion Method

        #region Méthodes de ITranslatableContainer
        /// <summary>
        /// Permet d'obetnir le resource manager propre a l'assembly 
        /// contenu dans la DLL de l'instrument que l'on souhaite 
        /// traduire
        /// </summary>
        /// <returns></returns>
        public ResourceManager GetRessMgr()
        {
            // Translations come from this instrument's own assembly, not the host's.
            return LVLanguage.GetTranslateResManager(Assembly.GetExecutingAssembly());
        }
        #endregion

        #region Class Windows Form
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BraleTraColorSettingsPanel));
            this.languageProvider = new RaltaLia.Windows.Forms.LVLanguagePropertyProvider(this.components);
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.propertyGrid.Size = new System.Drawing.Size(308, 260);
            this.propertyGrid.ToolbarVisible = false;
            // 
            // BraleTraColorSettingsPanel
            // 
            this.ClientSize = new System.Drawing.Size(308, 266);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BraleTraColorSettingsPanel";
            this.mHelpProvider.SetShowHelp(this, true);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            this.ResumeLayout(false);

        }
        #endregion Class Windows Form

        #region Events Control
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            BraleTraModule module = BraleTra.GetApp().Module;
            if (module == null)
                return;
            if (module.ModuleForm == null)
                return;

            // Keeps the Colors menu check mark in step with the panel's visibility.
            if (!this.Visible)
            {
                ((BraleTraModuleForm)module.ModuleForm).CheckColorsMenu = false;
                return;
            }

            ((BraleTraModuleForm)module.ModuleForm).CheckColorsMenu = true;
        }
        #endregion Events
    }
}
