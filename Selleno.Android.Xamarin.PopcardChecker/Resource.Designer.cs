#pragma warning disable 1591

namespace Selleno.Android.Xamarin.PopcardChecker
{
	/// <summary>
	///  Auto-generated class that holds all resource identifiers used by the application.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public class Resource
	{
		static Resource()
		{
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}

		public static void UpdateIdValues()
		{
		}
		
		public class Array
		{
			
			// aapt resource value: 0x7f020000
			public const int nfcArray = 2130771968;
			
			static Array()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Array()
			{
			}
		}
		
		public class Attribute
		{
			
			static Attribute()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Attribute()
			{
			}
		}
		
		public class Dimension
		{
			
			// aapt resource value: 0x7f030000
			public const int help_text_margin = 2130837504;
			
			// aapt resource value: 0x7f030001
			public const int product_left_padding = 2130837505;
			
			// aapt resource value: 0x7f030002
			public const int product_text_margin = 2130837506;
			
			// aapt resource value: 0x7f030003
			public const int product_top_padding = 2130837507;
			
			static Dimension()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Dimension()
			{
			}
		}
		
		public class Drawable
		{
			
			// aapt resource value: 0x7f040001
			public const int background = 2130903041;
			
			// aapt resource value: 0x7f040002
			public const int background_splash = 2130903042;
			
			// aapt resource value: 0x7f040000
			public const int back_button = 2130903040;
			
			// aapt resource value: 0x7f040003
			public const int blank_zonal = 2130903043;
			
			// aapt resource value: 0x7f040004
			public const int entitlement_product_area = 2130903044;
			
			// aapt resource value: 0x7f040005
			public const int hotlisted_card = 2130903045;
			
			// aapt resource value: 0x7f040008
			public const int Icon = 2130903048;
			
			// aapt resource value: 0x7f040006
			public const int ic_action_search = 2130903046;
			
			// aapt resource value: 0x7f040007
			public const int ic_launcher = 2130903047;
			
			// aapt resource value: 0x7f040009
			public const int message_area = 2130903049;
			
			// aapt resource value: 0x7f04000a
			public const int next_button = 2130903050;
			
			// aapt resource value: 0x7f04000b
			public const int product_message_area = 2130903051;
			
			// aapt resource value: 0x7f04000c
			public const int str_product_area = 2130903052;
			
			// aapt resource value: 0x7f04000d
			public const int zone_a = 2130903053;
			
			// aapt resource value: 0x7f04000e
			public const int zone_a_b = 2130903054;
			
			// aapt resource value: 0x7f04000f
			public const int zone_a_b_c = 2130903055;
			
			// aapt resource value: 0x7f040010
			public const int zone_a_c = 2130903056;
			
			// aapt resource value: 0x7f040011
			public const int zone_b = 2130903057;
			
			// aapt resource value: 0x7f040012
			public const int zone_b_c = 2130903058;
			
			// aapt resource value: 0x7f040013
			public const int zone_c = 2130903059;
			
			static Drawable()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable()
			{
			}
		}
		
		public class Id
		{
			
			// aapt resource value: 0x7f050000
			public const int back = 2130968576;

			// aapt resource value: 0x7f050001
			public const int blockedImage = 2130968577;

			// aapt resource value: 0x7f050002
			public const int cardNumber = 2130968578;

			// aapt resource value: 0x7f050003
			public const int cardNumberEntitlement = 2130968579;
			
			// aapt resource value: 0x7f050004
			public const int expiryDate = 2130968580;
			
			// aapt resource value: 0x7f050005
			public const int expiryDateEntitlement = 2130968581;
			
			// aapt resource value: 0x7f050006
			public const int helpText = 2130968582;
			
			// aapt resource value: 0x7f050007
			public const int next = 2130968583;
			
			// aapt resource value: 0x7f050008
			public const int productDescription = 2130968584;
			
			// aapt resource value: 0x7f050009
			public const int productDescriptionEntitlement = 2130968585;
			
			// aapt resource value: 0x7f05000a
			public const int startDate = 2130968586;
			
			// aapt resource value: 0x7f05000b
			public const int startDateEntitlement = 2130968587;
			
			// aapt resource value: 0x7f05000c
			public const int strBalance = 2130968588;
			
			// aapt resource value: 0x7f05000d
			public const int strCardNumber = 2130968589;
			
			// aapt resource value: 0x7f05000e
			public const int strProduct = 2130968590;
			
			// aapt resource value: 0x7f05000f
			public const int strTransientTicket = 2130968591;
			
			// aapt resource value: 0x7f050010
			public const int transientTicket = 2130968592;
			
			// aapt resource value: 0x7f050011
			public const int zoneLabel = 2130968593;
			
			// aapt resource value: 0x7f050012
			public const int zones = 2130968594;
			
			// aapt resource value: 0x7f050013
			public const int helpLabel = 2130968595;
			
			// aapt resource value: 0x7f050014
			public const int nextProductButton = 2130968596;
			
			// aapt resource value: 0x7f050015
			public const int previousProductButton = 2130968597;
			
			// aapt resource value: 0x7f050016
			public const int productViewTransientTicket = 2130968598;
			
			// aapt resource value: 0x7f050017
			public const int productViewCardNumber = 2130968599;
			
			// aapt resource value: 0x7f050018
			public const int productViewZonesImage = 2130968600;
			
			// aapt resource value: 0x7f050019
			public const int productStartDate = 2130968601;
			
			// aapt resource value: 0x7f05001a
			public const int productExpiryDate = 2130968602;
			
			// aapt resource value: 0x7f05001b
			public const int productViewZones = 2130968603;
			
			// aapt resource value: 0x7f05001c
			public const int productEntitlementProduct = 2130968604;
			
			// aapt resource value: 0x7f05001d
			public const int productEntitlementExpiryDate = 2130968605;
			
			// aapt resource value: 0x7f05001e
			public const int productEntitlementStartDate = 2130968606;
			
			// aapt resource value: 0x7f05001f
			public const int productEntitlementCardNumber = 2130968607;
			
			static Id()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id()
			{
			}
		}
		
		public class Layout
		{
			
			// aapt resource value: 0x7f060000
			public const int blocked_card_view = 2131034112;
			
			// aapt resource value: 0x7f060001
			public const int product_view = 2131034113;
			
			// aapt resource value: 0x7f060002
			public const int scan_card_view = 2131034114;
			
			// aapt resource value: 0x7f060003
			public const int ScanCard = 2131034115;
			
			static Layout()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout()
			{
			}
		}
		
		public class Raw
		{
			
			// aapt resource value: 0x7f070000
			public const int PopCardProductRepository = 2131099648;
			
			static Raw()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Raw()
			{
			}
		}
		
		public class String
		{
			
			// aapt resource value: 0x7f080000
			public const int ApplicationName = 2131165184;
			
			// aapt resource value: 0x7f080002
			public const int app_name = 2131165186;
			
			// aapt resource value: 0x7f080003
			public const int cardNumber = 2131165187;
			
			// aapt resource value: 0x7f080004
			public const int date = 2131165188;
			
			// aapt resource value: 0x7f080005
			public const int enable_nfc = 2131165189;
			
			// aapt resource value: 0x7f080006
			public const int entitlementsDescription = 2131165190;
			
			// aapt resource value: 0x7f080007
			public const int expiryDate = 2131165191;
			
			// aapt resource value: 0x7f080001
			public const int Hello = 2131165185;
			
			// aapt resource value: 0x7f080008
			public const int lastUsed = 2131165192;
			
			// aapt resource value: 0x7f080009
			public const int menu_settings = 2131165193;
			
			// aapt resource value: 0x7f08000a
			public const int pop_checker_banner = 2131165194;
			
			// aapt resource value: 0x7f08000b
			public const int product = 2131165195;
			
			// aapt resource value: 0x7f08000c
			public const int scan_instruction = 2131165196;
			
			// aapt resource value: 0x7f08000d
			public const int startDate = 2131165197;
			
			// aapt resource value: 0x7f08000e
			public const int strBalance = 2131165198;
			
			// aapt resource value: 0x7f08000f
			public const int strProduct = 2131165199;
			
			// aapt resource value: 0x7f080010
			public const int time = 2131165200;
			
			// aapt resource value: 0x7f080011
			public const int title_activity_product_view = 2131165201;
			
			// aapt resource value: 0x7f080012
			public const int title_blocked_card_view = 2131165202;
			
			// aapt resource value: 0x7f080013
			public const int transientTicket = 2131165203;
			
			// aapt resource value: 0x7f080014
			public const int zones = 2131165204;
			
			// aapt resource value: 0x7f080015
			public const int NfcDisabled = 2131165205;
			
			// aapt resource value: 0x7f080016
			public const int nfcdisabled = 2131165206;
			
			// aapt resource value: 0x7f080017
			public const int card_number_string = 2131165207;
			
			// aapt resource value: 0x7f080018
			public const int station_string = 2131165208;
			
			// aapt resource value: 0x7f080019
			public const int date_string = 2131165209;
			
			// aapt resource value: 0x7f08001a
			public const int time_string = 2131165210;
			
			// aapt resource value: 0x7f08001b
			public const int product_string = 2131165211;
			
			// aapt resource value: 0x7f08001c
			public const int expires_dada_message = 2131165212;
			
			// aapt resource value: 0x7f08001d
			public const int starts_data_message = 2131165213;
			
			// aapt resource value: 0x7f08001e
			public const int value_string = 2131165214;
			
			// aapt resource value: 0x7f08001f
			public const int zones_string = 2131165215;
			
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String()
			{
			}
		}
		
		public class Style
		{
			
			// aapt resource value: 0x7f090000
			public const int AppTheme = 2131230720;
			
			static Style()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Style()
			{
			}
		}
		
		public class Xml
		{
			
			// aapt resource value: 0x7f0a0000
			public const int filter_nfc = 2131296256;
			
			static Xml()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Xml()
			{
			}
		}
	}
}
#pragma warning restore 1591
