namespace Calsarix.Library.Contracts
{
    using System;

    /// <summary>
    /// Plain IMenuCommand implementation whose state is held entirely in settable auto-properties.
    /// </summary>
    public class MenuCommand : IMenuCommand
    {
        #region Implementace IMenuCommand

        /// <summary>
        /// Název příkazu
        /// </summary>
        public string Header
        {
            get;
            set;
        }

        /// <summary>
        /// Vlastnost povolující nebo zakazující možnost aktivace  příkazu
        /// </summary>
        public bool IsEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Popis registru ve kterém se mají nalézat aktuální hodnoty dané vlastnosti pro příkaz
        /// </summary>
        public string RegistreBefore
        {
            get;
            set;
        }

        /// <summary>
        /// Popis registru do kterého budou po změně uloženy aktuální hodnoty dané vlastnosti pro příkaz
        /// </summary>
        public string RegistreAfter
        {
            get;
            set;
        }
        /// <summary>
        /// Metoda pro vykonání akce
        /// </summary>
        public Action<object> Action
        {
            get;
            set;
        }

        /// <summary>
        /// Metoda pro vykonání obslužné metody akce bez parametrů
        /// </summary>
        public void Execute()
        {
            // Forwards null, so an Action must accept a null parameter.
            this.Execute(null);
        }
        /// <summary>
        /// Metoda pro vykonání obslužné metody akce s použitím parametru
        /// </summary>
        /// <param name="parametr"></param>
        public void Execute(object parametr)
        {
            // With no Action assigned, executing does nothing instead of throwing. IsEnabled is
            // not checked here, so callers decide whether to execute.
            if (this.Action != null)
                this.Action(parametr);
        }
        #endregion
    }
}
