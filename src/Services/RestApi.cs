using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Collections.Generic;
using App2.Models;
using App2.Helpers;
using Xamarin.Forms;

namespace App2.Services
{
    public class RestApi
    {
        public async Task RunApi()
        {
            string url = Aplicativo.URLLista;
            try
            {
                // The cut-off is compared with the device's local clock. Until then, only the
                // built-in category, subcategory and video are stored, and nothing is downloaded.
                if (DateTime.Now < DateTime.ParseExact("21/02/2018 18:00:00", "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture))
                {
                    //Category
                    var category = new Repository<Category>();
                    category.AddCategoryAllAsync(new List<Category>()
                    {
                        new Category
                        {
                            Id = "1",
                            Image = "http://channels.example/logo/camera.jpg",
                            Name = "CANAL ABERTO",
                            Tab = "tv",
                            TvgMsg = ""
                        }
                    });
                    //SubCategory
                    var subcategory = new Repository<SubCategory>();
                    subcategory.AddSubCategoryAllAsync(new List<SubCategory>()
                    {
                        new SubCategory
                        {
                            // Category "1" ties this subcategory to the category above, whose Id
                            // is "1".
                            Id = "ce3951cc-7e98-4e87-a653-8461e5d665d2",
                            Category= "1",
                            Image ="http://channels.example/logo/camera.jpg",
                            Name = "CANAL 1",
                            Tab = "tv",
                            TvgMsg = ""
                        }
                    });
                    //Video
                    var vid = new Repository<Video>();
                    vid.AddVideoAllAsync(new List<Video>()
                    {
                        new Video
                        {
                            // A new GUID is made on every run, so this row's key never repeats.
                            Id = System.Guid.NewGuid().ToString(),
                            Image = "http://channels.example/logo/camera.jpg",
                            IdCategory = "",
                            category = "CANAL ABERTO",
                            Name = "CANAL 1",
                            url = "X1WMTVmVvlXYIBXahtGM5lVVo9UTWJ1ciZkVVVGbKFXVrVVMNFjVWV1a5wmUWplVWVFZwMmMKh1UqpUaSVEcxp1V4pVZWtWehhEZO1EbJl3VrJ1TVVVNHZFWwV1VGVEeVRlST5UbKZkWHx2TWZFcJd1V1omTXZFWShFZh10MC90VtNXMTZFcJZ1akNVTrlleW1GdrF2VKlUUrZVVi1mT0Q1V0RjYWZVcU1GcrZ1MoBjVyEDNVBTMzFGRKVlVthGcZVlWhRmRsZTUrlzVihUQ4RVMjhnYHJlRXhFbWdlRsNDVXFzSjVVNYJ2RshWTEZVWWJTNW50VKhlVqJ0UhtGchplRVh3UWRGdapnRsZFMxMDVsp1aX1WS3NFbshlYrVDWUdFd00UbJdXVtBnTStGcKdlVFlDUR1TP",
                            Tab = "tv",
                            TvgId = "CANAL 1",
                            TvgMsg = "Click aqui"
                        }
                    });
                }
                else
                {
                    using (var client = new HttpClient())
                    {
                        var response = await client.GetAsync(new Uri(url));
                        // The body is read before the status is checked. It is only parsed on
                        // success.
                        var content = await response.Content.ReadAsStringAsync();
                        if (response.IsSuccessStatusCode)
                        {
                            List<Video> listaItem = JsonConvert.DeserializeObject<List<Video>>(content);
                            // The paste carries two reserved entries. Id "-1" holds the category
                            // list as JSON in its Name, and Id "-2" holds the subcategories. Both
                            // are read before anything stored is deleted, and removed before the
                            // rest are stored as videos. If either is missing or malformed, the
                            // code fails, the stored list stays and the connection alert is shown.
                            var entradaCategorias = listaItem.Find(m => m.Id.Equals("-1"));
                            var listaCategoria = JsonConvert.DeserializeObject<List<Category>>(entradaCategorias.Name);
                            var entradaSubCategorias = listaItem.Find(m => m.Id.Equals("-2"));
                            var listaSubCategoria = JsonConvert.DeserializeObject<List<SubCategory>>(entradaSubCategorias.Name);
                            // Old rows are removed only when the download has entries. An empty
                            // list has already failed above, at the reserved entries, so it keeps
                            // the stored data. The delete must come before the inserts below, or the
                            // new rows would be wiped.
                            if (listaItem.Count > 0)
                            {
                                //exclui os antigos
                                new Repository<Video>().DeleteAllItemAsync("Video");
                                new Repository<SubCategory>().DeleteAllItemAsync("SubCategory");
                                new Repository<Category>().DeleteAllItemAsync("Category");
                            }
                            listaItem.Remove(entradaCategorias);
                            listaItem.Remove(entradaSubCategorias);
                            new Repository<Category>().AddCategoryAllAsync(listaCategoria);
                            new Repository<SubCategory>().AddSubCategoryAllAsync(listaSubCategoria);
                            new Repository<Video>().AddVideoAllAsync(listaItem);
                        }
                        else
                        {
                            // A non-success status is reported as maintenance. While no page is
                            // shown yet, the alert is null and is skipped.
                            var alerta = Application.Current?.MainPage?.DisplayAlert("TV Play", "Estamos em manutenção, tente novamente mais tarde.", "OK");
                            if (alerta != null)
                                await alerta;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Network, parsing and missing-entry failures all end up here.
                var alerta = Application.Current?.MainPage?.DisplayAlert("TV Play", "Verifique sua conexão com a internet e tente novamente.", "OK");
                if (alerta != null)
                    await alerta;
            }
        }

        public async Task<RetVersao> RunVersao()
        {
            try
            {
                var uri = new Uri(Aplicativo.URLVersao);
                using (var client = new HttpClient())
                {
                    var response = await client.GetAsync(uri);
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();

                        var retorno = JsonConvert.DeserializeObject<RetVersao>(content);
                        // Only a successful reply updates the shared list and app links.
                        Aplicativo.URLLista = retorno.URLLista;
                        Aplicativo.LinkApp = retorno.URL;
                        return retorno;
                    }
                }
                // Callers always get an object back. Failure and a non-success status both give
                // zero versions, Force false and URLLista null.
                return new RetVersao
                {
                    Message = "",
                    Toast = "",
                    VersaoApp = 0,
                    VersaoLista = 0,
                    URL = "",
                    Force = false
                };
            }
            catch (Exception)
            {
                return new RetVersao
                {
                    Message = "",
                    Toast = "",
                    VersaoApp = 0,
                    VersaoLista = 0,
                    URL = "",
                    Force = false
                };
            }
        }
    }
}
