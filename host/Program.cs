class Program { static void Main(string[] a){ System.Console.WriteLine("host " + string.Join(",", a)); } }
