/*
 * Runs SQL over ADO.NET and Dapper against the "accountdatabase" connection string. Most methods
 * build their SQL by joining caller-supplied column, table and where fragments, and pass any
 * values through a Dapper parameter object. Every method gets a new SqlConnection from
 * GetConnectionString, and Dapper or SqlDataAdapter opens and closes it for that one call.
 */
using BankPosPay.ViewModel;
using System.Collections.Generic;
using Dapper;
using System.Linq;
using System.Data.SqlClient;
using System.Configuration;
using cydaNor.Enum;
using System.Data;

namespace mivaVik.Repository
{
    public class QueryDapperRepository
    {
        /// <summary>
        /// Read per instance; a missing "accountdatabase" entry makes the indexer return null, so
        /// ToString throws during construction.
        /// </summary>
        private string connectionString = ConfigurationManager.ConnectionStrings["accountdatabase"].ToString();

        /// <summary>
        /// Returns an empty GetAmountViewModels, never null, when no factor matches; factorid 42
        /// produces "where Id=42".
        /// </summary>
        public GetAmountViewModels OrderGetRow(int factorid)
        {
            var amount = new GetAmountViewModels();

            var query = @"SELECT    Id , total FROM   __SPFactor__ where Id=" + factorid.ToString() + @"    ";
            dynamic order = GetConnectionString().Query(query).FirstOrDefault();
            if(order != null)
            {
                amount.Id = order.Id;
                amount.Amount = order.total;
            }

            return amount;
        }


        public DataTable GetDataTable(string sql)
        {
            SqlDataAdapter da = new SqlDataAdapter(sql, GetConnectionString());
            DataTable dt = new DataTable();
            // Fill opens and closes the connection itself.
            da.Fill(dt);
            return dt;
        }

        public void ExiteQuery(string query)
        {
            GetConnectionString().Execute(query);
        }
        public dynamic GetRowData(string columnname, string tablename, string querywhere, object parameter)
        {
            var query = @"select " + columnname + @" from " + tablename + @" where " + querywhere + @"";
            return GetConnectionString().QueryFirstOrDefault(query, parameter);
        }
        public List<dynamic> GetListRow(string columnname, string tablename, string querywhere, object parameter)
        {
            var query = @"select " + columnname + @" from " + tablename + @" where " + querywhere;
            return GetConnectionString().Query(query, parameter).ToList();
        }

        public bool UpdateData(string columnname, string tablename, string querywhere, object parameter)
        {
            bool result = true;
            try
            {
                var query = "update " + tablename + " set " + columnname + " where " + querywhere;
                GetConnectionString().Execute(query, parameter);
            }
            catch
            {
                result = false;
            }
            return result;
        }

        public void BulkDelete(string tablename, string columnname, IEnumerable<int> listid)
        {
            // Dapper expands the enumerable, so ids {1,2,3} become "in
            // (@listid1,@listid2,@listid3)".
            var query = "Delete from " + tablename + " where " + columnname + " in  @listid ";
            GetConnectionString().Execute(query, new { listid });
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, converted to T.
        /// </summary>
        public T GetNumber<T>(string columnname, string tablename, string querywhere, object parameter)
        {
            var query = @"select  " + columnname + @" from " + tablename + @" where " + querywhere;
            return GetConnectionString().ExecuteScalar<T>(query, parameter);
        }

        /// <summary>
        /// Returns the raw scalar as object, null when no row matches.
        /// </summary>
        public dynamic GetCountRow(string columnname, string tablename, string querywhere, object parameter)
        {
            var query = @"select " + columnname + @" from " + tablename + @" where " + querywhere;
            return GetConnectionString().ExecuteScalar(query, parameter);
        }

        public int GetListCount(string columnname, string tablename, string querywhere, object parameter)
        {
            // Count(column) skips rows whose column is NULL.
            var query = @"select Count(" + columnname + @") from " + tablename + @" where " + querywhere;
            return GetConnectionString().ExecuteScalar<int>(query, parameter);
        }


        /// <summary>
        /// Despite the name, returns a new, unopened connection, not a string.
        /// </summary>
        public SqlConnection GetConnectionString()
        {
            return new SqlConnection(connectionString);
        }
    }
}
