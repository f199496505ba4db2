/*
 * Shows one centered refresh button; clicking it opens a platform loading indicator, awaits
 * RestApi.RunApi, closes the indicator, then constructs SetMainPage.
 */
using System;
using Xamarin.Forms;
using App2.Services;
using App2.Interfaces;
using App2.Helpers;

namespace App2.Views
{
    public class SearchPage : ContentPage
    {
        public SearchPage()
        {
            
            Title = Aplicativo.Title;
            

            var button = new Button
            {
                Text = "Click aqui para atualizar!",
                BackgroundColor = Color.FromHex("#1976D2"),
                TextColor = Color.White
            };
            button.Clicked += Button_Clicked;

            Content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
                ,
                Children = {
                    button
}
            };
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            //Define a variável como o loading espeficíco
            ILoad load = DependencyService.Get<ILoad>();
            //Mostra a mensagem
            load.OpenLoad("Aguarde, atualizando...");

            // Awaiting keeps the indicator shown until the API run completes.
            await new RestApi().RunApi();
            load.CloseLoad();
            // The instance is discarded, so any effect comes from the SetMainPage constructor.
            new SetMainPage();
        }
    }
}
