using MIREVIO.Model.Models.Menu;
using MIREVIO.Model.Models;
using MIREVIO.Service.Abstractions;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using MIREVIO.Model.Models.Analytics;
using Blazored.LocalStorage;
using System.Net.Http;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;

namespace MIREVIO.Components
{
    public partial class NewMenuItemCustomizationComponent
    {

    }
}
