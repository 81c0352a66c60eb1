/*
 * Holds one compiled EF Core runtime model for ApplicationDbContext, built once by the static
 * constructor and shared through Instance.
 */
using Microsoft.AspNetCore.DataProtection.EntityFrameworkCore;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using OpenIddict.EntityFrameworkCore.Models;
using Quartz.Impl.AdoJobStore;

#pragma warning disable 219, 612, 618
#nullable enable

namespace IAM.Infrastructure.Persistence.Ef.Optimized
{
    [DbContext(typeof(ApplicationDbContext))]
    public partial class ApplicationDbContextModel : RuntimeModel
    {
        private static ApplicationDbContextModel _instance;
        /// <summary>
        /// The runtime runs a static constructor once, before Instance is first read, so Initialize
        /// completes before the model is stored in _instance and returned.
        /// </summary>
        static ApplicationDbContextModel()
        {
            var model = new ApplicationDbContextModel();
            model.Initialize();
            _instance = model;
        }

        public static IModel Instance => _instance;

        partial void Initialize();
    }
}
