/*
 * Rebuilds the test database before each test and hands out controllers from the application's
 * dependency resolver, bound to in-memory fakes for session, request, server and uploaded files.
 * The constructor deletes and reseeds the database, and registers the Unity components once per
 * process. Controller<T> puts the admin id into a FakeSession, wraps it in a FakeContext, and
 * initializes the controller with it. Test parallelization is turned off because every test shares
 * one database.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using Calnevel.BusinessLayer.Helper;
using Calnevel.DataAccessLayer;
using Calnevel.DataAccessLayer.Context;
using Calnevel.EntityLayer.Models;
using Calnevel.WebUI.App_Start;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Calnevel.Tests
{
    /// <summary>
    /// Each test starts on a fresh test database holding only the seeded administrator, and gets
    /// its controllers from the program's own Unity wiring, with a fake request and session.
    /// </summary>
    public abstract class TestSupport
    {
        /// <summary>
        /// Default value Controller&lt;T&gt; stores as "AdminID"; passing zero or less leaves the
        /// session without it.
        /// </summary>
        protected const int AdminId = 1;
        public static readonly string SiteRoot = Path.Combine(Path.GetTempPath(), "calnevel-tests");
        /// <summary>
        /// Static, so RegisterComponents runs once per process even though each test builds a new
        /// instance.
        /// </summary>
        private static bool _registered;

        protected TestSupport()
        {
            using (var context = new Hifi35Context())
            {
                // Dropping the database first keeps rows from an earlier test out of this one;
                // DbInitializer then seeds it, using PasswordHasher.HashPassword for hashing.
                context.Database.EnsureDeleted();
            }
            DbInitializer.Initialize(PasswordHasher.HashPassword);
            if (!_registered)
            {
                UnityConfig.RegisterComponents();
                _registered = true;
            }
        }

        protected static Hifi35Context Db()
        {
            return new Hifi35Context();
        }

        protected static void Add(params object[] entities)
        {
            using (var db = Db())
            {
                // Each call commits in its own context, so contexts opened later see the rows.
                db.AddRange(entities);
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Kalem (id 1, 10 in stock at 5) and Defter (id 2, 2 in stock at 12.5), both on sale.
        /// </summary>
        protected static void AddKalemAndDefter()
        {
            Add(new Product { ProductName = "Kalem", SalePrice = 5m, StockQuantity = 10, IsStatus = true },
                new Product { ProductName = "Defter", SalePrice = 12.5m, StockQuantity = 2, IsStatus = true });
        }

        protected static T Controller<T>(int adminId = AdminId, FakeSession session = null) where T : Controller
        {
            var controller = DependencyResolver.Current.GetService<T>();
            // Passing the same session to several calls lets one test carry session state across
            // controllers.
            session = session ?? new FakeSession();
            if (adminId > 0)
            {
                session["AdminID"] = adminId;
            }
            var requestContext = new RequestContext(new FakeContext(session), new RouteData());
            // Initialize is protected, so it is called through reflection; it gives the controller
            // the request context, making its Session, Request and Server read from the fakes.
            typeof(T).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(controller, new object[] { requestContext });
            return controller;
        }

        /// <summary>
        /// Reads a public property by name, for results whose type a test cannot name; an unknown
        /// name makes GetProperty return null and the call throw.
        /// </summary>
        protected static object Prop(object target, string name)
        {
            return target.GetType().GetProperty(name).GetValue(target);
        }
    }

    public class FakeSession : HttpSessionStateBase
    {
        private readonly Dictionary<string, object> _items = new Dictionary<string, object>();

        public override object this[string name]
        {
            // A missing key yields null rather than throwing.
            get { object value; return _items.TryGetValue(name, out value) ? value : null; }
            set { _items[name] = value; }
        }

        public override void Clear()
        {
            _items.Clear();
        }

        /// <summary>
        /// Does nothing, so stored values stay in place after a logout call.
        /// </summary>
        public override void Abandon()
        {
        }
    }

    public class FakeContext : HttpContextBase
    {
        private readonly HttpSessionStateBase _session;
        private readonly FakeRequest _request = new FakeRequest();
        private readonly FakeServer _server = new FakeServer();
        private readonly Dictionary<object, object> _items = new Dictionary<object, object>();

        public FakeContext(HttpSessionStateBase session)
        {
            _session = session;
        }

        public override HttpSessionStateBase Session => _session;
        public override HttpRequestBase Request => _request;
        public override HttpServerUtilityBase Server => _server;
        public override System.Collections.IDictionary Items => _items;
    }

    public class FakeRequest : HttpRequestBase
    {
        public override Uri Url => new Uri("http://127.0.0.1:8080/");
    }

    public class FakeServer : HttpServerUtilityBase
    {
        public override string MapPath(string path)
        {
            // "~/Uploads/a.jpg" loses its leading "~/" and becomes SiteRoot\Uploads\a.jpg.
            return Path.Combine(TestSupport.SiteRoot, path.TrimStart('/', '~'));
        }
    }

    public class FakeFile : HttpPostedFileBase
    {
        private readonly byte[] _content;
        private readonly string _fileName;

        public FakeFile(string fileName, byte[] content)
        {
            _fileName = fileName;
            _content = content;
        }

        public override string FileName => _fileName;
        public override int ContentLength => _content.Length;
        /// <summary>
        /// A new stream on each access, so every read starts at position 0.
        /// </summary>
        public override Stream InputStream => new MemoryStream(_content);
    }
}
