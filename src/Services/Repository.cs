using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App2.Models;
using SQLite.Net;
using Xamarin.Forms;
using App2.Interfaces;
using System.Linq.Expressions;
using System.IO;

namespace App2.Services
{
    /// <summary>
    /// Each instance opens its own connection to the same database file. It creates any of the five
    /// tables that are missing, so callers never have to prepare the schema.
    /// </summary>
    public class Repository<T> where T : class, new()
    {
        private SQLiteConnection _conexao;
        public Repository()
        {
            var config = DependencyService.Get<IData>();
            _conexao = new SQLiteConnection(config.Pataforma, Path.Combine(config.DiretorioBD, "database_tvplay_new.db3"));

            _conexao.CreateTable<Category>();
            _conexao.CreateTable<SubCategory>();
            _conexao.CreateTable<Video>();
            _conexao.CreateTable<Favorito>();
            _conexao.CreateTable<RetVersao>();
        }
        public async Task<bool> AddCategoryAllAsync(List<Category> entity)
        {
            try
            {
                // Passing true inserts the whole list in one transaction.
                _conexao.InsertAll(entity, true);
            }
            catch
            {
                // Errors such as a duplicate primary key are swallowed. The caller only sees
                // false.
                return await Task.FromResult<bool>(false);
            }
            return await Task.FromResult<bool>(true);
        }
        public async Task<bool> AddVideoAllAsync(List<Video> entity)
        {
            try
            {
                _conexao.InsertAll(entity, true);
            }
            catch
            {
                return await Task.FromResult<bool>(false);
            }
            return await Task.FromResult<bool>(true);
        }

        public async Task<bool> AddSubCategoryAllAsync(List<SubCategory> entity)
        {
            try
            {
                _conexao.InsertAll(entity, true);
            }
            catch
            {
                return await Task.FromResult<bool>(false);
            }
            return await Task.FromResult<bool>(true);
        }
        public async Task<bool> AddItemAsync(T entity)
        {
            try
            {
                _conexao.Insert(entity);
            }
            catch
            {
                return await Task.FromResult<bool>(false);
            }
            return await Task.FromResult<bool>(true);
        }

        public async Task<bool> UpdateItemAsync(T entity)
        {
            try
            {
                _conexao.Update(entity);
            }
            catch
            {
                return await Task.FromResult<bool>(false);
            }
            return await Task.FromResult<bool>(true);
        }

        public async Task<bool> DeleteItemAsync(T entity)
        {
            try
            {
                _conexao.Delete(entity);
            }
            catch
            {
                return await Task.FromResult<bool>(false);
            }

            return await Task.FromResult<bool>(true);
        }

        public async Task<bool> DeleteAllItemAsync(String table)
        {
            try
            {
                // The table name is wrapped in double quotes, and embedded quotes are doubled, so
                // the name stays a single identifier. For example, Video becomes DELETE FROM
                // "Video".
                string sql = string.Format("DELETE FROM \"{0}\"", table.Replace("\"", "\"\""));

                _conexao.Query<string>(sql);
            }
            catch
            {
                return await Task.FromResult<bool>(false);
            }

            return await Task.FromResult<bool>(true);
        }

        public async Task<T> Get(Expression<Func<T, bool>> filter)
        {
            // Returns null when no row matches.
            return await Task.FromResult(_conexao.Table<T>().Where(filter).FirstOrDefault());
        }

        public async Task<List<Category>> GetCategoryAsync(string tab)
        {
            // A null tab throws here. The "tv" tab keeps the order the rows are stored in, and
            // every other tab is sorted by Name.
            if (tab.Equals("tv"))
            {
                return await Task.FromResult(_conexao.Table<Category>().Where(m => m.Tab == tab).ToList());
            }
            return await Task.FromResult(_conexao.Table<Category>().Where(m => m.Tab == tab).OrderBy(m => m.Name).ToList());
        }

        public async Task<List<SubCategory>> GetSubCategoryAsync(Expression<Func<SubCategory, bool>> filter)
        {
            return await Task.FromResult(_conexao.Table<SubCategory>().Where(filter).OrderBy(m => m.Name).ToList());
        }
        public async Task<List<Video>> GetVideosAsync(Expression<Func<Video, bool>> filter)
        {
            return await Task.FromResult(_conexao.Table<Video>().Where(filter).OrderBy(m => m.Name).ToList());
        }

        public async Task<List<Video>> GetVideosAsync(Expression<Func<Video, bool>> filter, Expression<Func<Video, bool>> filterTab)
        {
            return await Task.FromResult(_conexao.Table<Video>().Where(filter).Where(filterTab).OrderBy(m => m.Name).ToList());
        }
        public async Task<List<Favorito>> GetFavoritosAsync()
        {
            return await Task.FromResult(_conexao.Table<Favorito>().OrderBy(m => m.Name).ToList());
        }
        public async Task<Favorito> GetFavoritosAsync(Expression<Func<Favorito, bool>> filter)
        {
            return await Task.FromResult(_conexao.Table<Favorito>().Where(filter).FirstOrDefault());
        }

        public async Task<int> Count()
        {
            return await Task.FromResult(_conexao.Table<T>().Count());
        }

        public async Task<int> Count(Expression<Func<T, bool>> filter)
        {
            return await Task.FromResult(_conexao.Table<T>().Where(filter).Count());
        }
        /// <summary>
        /// Closes this repository's connection.
        /// </summary>
        public void Dispose()
        {
            _conexao.Dispose();
            GC.SuppressFinalize(this);
        }

    }
}
