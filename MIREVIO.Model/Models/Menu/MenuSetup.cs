
/*
 * Groups a menu's configuration, items and options with a timeStamp kept as a string.
 */
namespace MIREVIO.Model.Models.Menu
{
    public class MenuSetup  
    {
         public MenuConfig MenuConfig { get; set; }
         public MenuItems1 MenuItems { get; set; }
         public MenuOptions MenuOptions { get; set; }
         public string timeStamp { get; set; }
       
    }
}
