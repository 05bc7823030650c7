/*
 * Static settings shared across the framework; EncryptionTimer reads SoftwareName and CompanyID
 * from here.
 */
namespace Blueprint.framework.impl{
	public class EncryptionData{
		public static int OriginValue=0;
		public static int ReturnValue=0;
		public static string Key1="";
		public static string Key2="";
		public static string  SoftwareName="";
		public static string CompanyID="";
	}
}
