namespace IxdaVio.Models
{
    /// <summary>
    /// The signed-in user.
    /// </summary>
    public class User
    {
        public string Name { get; set; }
    }
}
