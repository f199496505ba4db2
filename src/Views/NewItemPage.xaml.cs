/*
 * Builds a placeholder Category and exposes it to the page's bindings; saving broadcasts it via
 * MessagingCenter under "AddItem", then pops back to the root page.
 */
using System;
using System.ComponentModel;
using App2.Models;

using Xamarin.Forms;

namespace App2.Views
{
    public partial class NewItemPage : ContentPage
    {
        public Category Item { get; set; }

        public NewItemPage()
        {
            InitializeComponent();

            Item = new Category
            {
                Name = "Item name",
                Image = "http://i.imgur.com/smfcuPe.jpg"
            };

            // Binding to the page itself lets the markup reach Item and its fields.
            BindingContext = this;
        }

        async void Save_Clicked(object sender, EventArgs e)
        {
            MessagingCenter.Send(this, "AddItem", Item);
            await Navigation.PopToRootAsync();
        }
    }
}
