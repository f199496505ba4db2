using System.ComponentModel;
using System.Runtime.CompilerServices;
using App2.ViewModels;
using System.Collections.Generic;
using System;
using System.Text;
namespace App2.Helpers
{
    /// <summary>
    /// Shared app settings. The static constructor sets the defaults, and a successful version
    /// check replaces LinkApp and URLLista, which RestApi.RunApi downloads.
    /// </summary>
    public static class Aplicativo
    {
        public static object Contexto
        {
            get;
            set;
        }
        public static string Title
        {
            get;
            set;
        }
        public static string LinkApp
        {
            get;
            set;
        }
        public static int NumeroDaVersao
        {
            get;
            set;
        }
        public static string URLLista
        {
            get;
            set;
        }
        /// <summary>
        /// Where RestApi.RunVersao reads the version reply.
        /// </summary>
        public static string URLVersao
        {
            get;
            set;
        }
        public static ItemsFavoritosViewModel viewModel
        {
            get;
            set;
        }
        static Aplicativo()
        {
            NumeroDaVersao = 18;
            Title = "TV Play";
            LinkApp = "https://play.google.com/store/apps/details?id=com.exampleapps.assistir";
            URLLista = "https://pastebin.com/raw/LISTA0001";
            URLVersao = "https://pastebin.com/raw/VERSAO001";
        }
        public static string Descriptografa(String Texto)
        {
            try
            {
                // The steps must undo the encoding in reverse order. Any malformed Base64 step
                // throws.
                string valor = Inverte(Texto);

                byte[] data = Convert.FromBase64String(valor);
                valor = Encoding.UTF8.GetString(data);

                valor = Inverte(valor);
                data = Convert.FromBase64String(valor);
                valor = Encoding.UTF8.GetString(data);
                data = Convert.FromBase64String(valor);
                valor = Encoding.UTF8.GetString(data);
                valor = Inverte(valor);

                // The fixed marker has to be stripped before the last Base64 decode, or that
                // decode fails.
                valor = valor.Replace("ush63nshgrdf", "");
                data = Convert.FromBase64String(valor);
                valor = Encoding.UTF8.GetString(data);
                return valor;
            }
            catch (Exception ex)
            {
                // Only the message is kept. The original exception type and stack are lost.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Returns the text reversed, so "abc" becomes "cba". An empty string gives an empty
        /// result.
        /// </summary>
        public static string Inverte(string Texto)
        {
            string valor = "";
            for (int I = Texto.Length; I > 0; I--)
            {
                valor = valor + Texto.Substring(I - 1, 1);
            }
            return valor;
        }
    }
    public class ObservableObject : INotifyPropertyChanged
    {
        protected bool SetProperty<T>(ref T backingStore, T value,
            [CallerMemberName]string propertyName = "",
            Action onChanged = null)
        {
            // An equal value changes nothing and raises no event.
            if (EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            // The callback runs before PropertyChanged, so listeners already see its side effects.
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName]string propertyName = "") =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
