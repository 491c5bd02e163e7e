using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Runtime.CompilerServices;

namespace MegaPart.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
	[DebuggerNonUserCode]
	public class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static ResourceManager ResourceManager
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("MegaPart.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public static CultureInfo Culture
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			get
			{
				return resourceCulture;
			}
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				resourceCulture = value;
			}
		}

		public static Bitmap applications_system_3 => (Bitmap)ResourceManager.GetObject("applications_system_3", resourceCulture);

		public static Bitmap arrow_sort => (Bitmap)ResourceManager.GetObject("arrow_sort", resourceCulture);

		public static Bitmap asm => (Bitmap)ResourceManager.GetObject("asm", resourceCulture);

		public static Bitmap bom_default => (Bitmap)ResourceManager.GetObject("bom_default", resourceCulture);

		public static Bitmap bom_default_1 => (Bitmap)ResourceManager.GetObject("bom_default_1", resourceCulture);

		public static Bitmap bom_default_2 => (Bitmap)ResourceManager.GetObject("bom_default_2", resourceCulture);

		public static Bitmap bom_default_3 => (Bitmap)ResourceManager.GetObject("bom_default_3", resourceCulture);

		public static Bitmap bom_inseparable => (Bitmap)ResourceManager.GetObject("bom_inseparable", resourceCulture);

		public static Bitmap bom_normal => (Bitmap)ResourceManager.GetObject("bom_normal", resourceCulture);

		public static Bitmap bom_phantom => (Bitmap)ResourceManager.GetObject("bom_phantom", resourceCulture);

		public static Bitmap bom_purchase => (Bitmap)ResourceManager.GetObject("bom_purchase", resourceCulture);

		public static Bitmap bom_reference => (Bitmap)ResourceManager.GetObject("bom_reference", resourceCulture);

		public static Bitmap checkbox => (Bitmap)ResourceManager.GetObject("checkbox", resourceCulture);

		public static Bitmap circle_green_16 => (Bitmap)ResourceManager.GetObject("circle_green_16", resourceCulture);

		public static Bitmap circle_green_32 => (Bitmap)ResourceManager.GetObject("circle_green_32", resourceCulture);

		public static Bitmap circle_orange_16 => (Bitmap)ResourceManager.GetObject("circle_orange_16", resourceCulture);

		public static Bitmap circle_orange_32 => (Bitmap)ResourceManager.GetObject("circle_orange_32", resourceCulture);

		public static Bitmap circle_red_16 => (Bitmap)ResourceManager.GetObject("circle_red_16", resourceCulture);

		public static Bitmap circle_red_32 => (Bitmap)ResourceManager.GetObject("circle_red_32", resourceCulture);

		public static Bitmap cog_edit => (Bitmap)ResourceManager.GetObject("cog_edit", resourceCulture);

		public static Bitmap cog_edit_1 => (Bitmap)ResourceManager.GetObject("cog_edit_1", resourceCulture);

		public static Bitmap collapse => (Bitmap)ResourceManager.GetObject("collapse", resourceCulture);

		public static Bitmap collapse_all => (Bitmap)ResourceManager.GetObject("collapse_all", resourceCulture);

		public static Bitmap dialog_information_16x16 => (Bitmap)ResourceManager.GetObject("dialog_information_16x16", resourceCulture);

		public static Bitmap dialog_information_32x32 => (Bitmap)ResourceManager.GetObject("dialog_information_32x32", resourceCulture);

		public static Bitmap dialog_ok => (Bitmap)ResourceManager.GetObject("dialog_ok", resourceCulture);

		public static Bitmap dialog_ok_3 => (Bitmap)ResourceManager.GetObject("dialog_ok_3", resourceCulture);

		public static Bitmap dir_icon => (Bitmap)ResourceManager.GetObject("dir_icon", resourceCulture);

		public static Bitmap document_edit_16x16 => (Bitmap)ResourceManager.GetObject("document_edit_16x16", resourceCulture);

		public static Bitmap document_edit_32x32 => (Bitmap)ResourceManager.GetObject("document_edit_32x32", resourceCulture);

		public static Bitmap document_export_2_16x16 => (Bitmap)ResourceManager.GetObject("document_export_2_16x16", resourceCulture);

		public static Bitmap document_export_2_32x32 => (Bitmap)ResourceManager.GetObject("document_export_2_32x32", resourceCulture);

		public static Bitmap document_open_2 => (Bitmap)ResourceManager.GetObject("document_open_2", resourceCulture);

		public static Bitmap document_open_3 => (Bitmap)ResourceManager.GetObject("document_open_3", resourceCulture);

		public static Bitmap document_open_4 => (Bitmap)ResourceManager.GetObject("document_open_4", resourceCulture);

		public static Bitmap document_open_5 => (Bitmap)ResourceManager.GetObject("document_open_5", resourceCulture);

		public static Bitmap document_save_2 => (Bitmap)ResourceManager.GetObject("document_save_2", resourceCulture);

		public static Bitmap document_save_all => (Bitmap)ResourceManager.GetObject("document_save_all", resourceCulture);

		public static Bitmap document_save_as_16x16 => (Bitmap)ResourceManager.GetObject("document_save_as_16x16", resourceCulture);

		public static Bitmap document_save_as_3_16x16 => (Bitmap)ResourceManager.GetObject("document_save_as_3_16x16", resourceCulture);

		public static Bitmap document_save_as_3_32x32 => (Bitmap)ResourceManager.GetObject("document_save_as_3_32x32", resourceCulture);

		public static Bitmap document_save_as_32x32 => (Bitmap)ResourceManager.GetObject("document_save_as_32x32", resourceCulture);

		public static Bitmap document_save_as_4 => (Bitmap)ResourceManager.GetObject("document_save_as_4", resourceCulture);

		public static Bitmap document_save_as_4_16x16 => (Bitmap)ResourceManager.GetObject("document_save_as_4_16x16", resourceCulture);

		public static Bitmap document_save_as_4_32x32 => (Bitmap)ResourceManager.GetObject("document_save_as_4_32x32", resourceCulture);

		public static Bitmap document_save_as1_16x16 => (Bitmap)ResourceManager.GetObject("document_save_as1_16x16", resourceCulture);

		public static Bitmap drw_icon => (Bitmap)ResourceManager.GetObject("drw_icon", resourceCulture);

		public static Bitmap dwg => (Bitmap)ResourceManager.GetObject("dwg", resourceCulture);

		public static Bitmap edit_clear => (Bitmap)ResourceManager.GetObject("edit_clear", resourceCulture);

		public static Bitmap edit_copy_7 => (Bitmap)ResourceManager.GetObject("edit_copy_7", resourceCulture);

		public static Bitmap edit_delete_5 => (Bitmap)ResourceManager.GetObject("edit_delete_5", resourceCulture);

		public static Bitmap edit_find_3 => (Bitmap)ResourceManager.GetObject("edit_find_3", resourceCulture);

		public static Bitmap edit_find_8 => (Bitmap)ResourceManager.GetObject("edit_find_8", resourceCulture);

		public static Bitmap edit_find_and_replace => (Bitmap)ResourceManager.GetObject("edit_find_and_replace", resourceCulture);

		public static Bitmap edit_find_and_replace1 => (Bitmap)ResourceManager.GetObject("edit_find_and_replace1", resourceCulture);

		public static Bitmap edit_find_replace_8 => (Bitmap)ResourceManager.GetObject("edit_find_replace_8", resourceCulture);

		public static Bitmap edit_find_replace_all_8 => (Bitmap)ResourceManager.GetObject("edit_find_replace_all_8", resourceCulture);

		public static Bitmap edit_find_replace_all_8_1 => (Bitmap)ResourceManager.GetObject("edit_find_replace_all_8_1", resourceCulture);

		public static Bitmap edit_find_skip8 => (Bitmap)ResourceManager.GetObject("edit_find_skip8", resourceCulture);

		public static Bitmap edit_find_skip8_1 => (Bitmap)ResourceManager.GetObject("edit_find_skip8_1", resourceCulture);

		public static Bitmap edit_find_skip8_2 => (Bitmap)ResourceManager.GetObject("edit_find_skip8_2", resourceCulture);

		public static Bitmap edit_paste_7 => (Bitmap)ResourceManager.GetObject("edit_paste_7", resourceCulture);

		public static Bitmap edit_property => (Bitmap)ResourceManager.GetObject("edit_property", resourceCulture);

		public static Bitmap edit_property_16x16 => (Bitmap)ResourceManager.GetObject("edit_property_16x16", resourceCulture);

		public static Bitmap edit_select => (Bitmap)ResourceManager.GetObject("edit_select", resourceCulture);

		public static Bitmap edit_undo_16x16 => (Bitmap)ResourceManager.GetObject("edit_undo_16x16", resourceCulture);

		public static Bitmap edit_undo_32x32 => (Bitmap)ResourceManager.GetObject("edit_undo_32x32", resourceCulture);

		public static Bitmap edit_undo_5 => (Bitmap)ResourceManager.GetObject("edit_undo_5", resourceCulture);

		public static Bitmap edit_undo_7 => (Bitmap)ResourceManager.GetObject("edit_undo_7", resourceCulture);

		public static Bitmap emp_16x16 => (Bitmap)ResourceManager.GetObject("emp_16x16", resourceCulture);

		public static Bitmap expand => (Bitmap)ResourceManager.GetObject("expand", resourceCulture);

		public static Bitmap expand_all => (Bitmap)ResourceManager.GetObject("expand_all", resourceCulture);

		public static Bitmap folder => (Bitmap)ResourceManager.GetObject("folder", resourceCulture);

		public static Bitmap folder_drag_accept_2 => (Bitmap)ResourceManager.GetObject("folder_drag_accept_2", resourceCulture);

		public static Bitmap folder_open_2 => (Bitmap)ResourceManager.GetObject("folder_open_2", resourceCulture);

		public static Bitmap folder_open_3 => (Bitmap)ResourceManager.GetObject("folder_open_3", resourceCulture);

		public static Bitmap folder_remote => (Bitmap)ResourceManager.GetObject("folder_remote", resourceCulture);

		public static Bitmap format_justify_fill_3 => (Bitmap)ResourceManager.GetObject("format_justify_fill_3", resourceCulture);

		public static Bitmap format_text_direction_ltr_2 => (Bitmap)ResourceManager.GetObject("format_text_direction_ltr_2", resourceCulture);

		public static Bitmap format_text_direction_rtl_2 => (Bitmap)ResourceManager.GetObject("format_text_direction_rtl_2", resourceCulture);

		public static Bitmap go_first_2 => (Bitmap)ResourceManager.GetObject("go_first_2", resourceCulture);

		public static Bitmap go_jump_2 => (Bitmap)ResourceManager.GetObject("go_jump_2", resourceCulture);

		public static Bitmap go_last_2 => (Bitmap)ResourceManager.GetObject("go_last_2", resourceCulture);

		public static Bitmap go_next_4 => (Bitmap)ResourceManager.GetObject("go_next_4", resourceCulture);

		public static Bitmap go_previous_4 => (Bitmap)ResourceManager.GetObject("go_previous_4", resourceCulture);

		public static Bitmap iam => (Bitmap)ResourceManager.GetObject("iam", resourceCulture);

		public static Bitmap iam_16x16 => (Bitmap)ResourceManager.GetObject("iam_16x16", resourceCulture);

		public static Bitmap icon_editor_16x16 => (Bitmap)ResourceManager.GetObject("icon_editor_16x16", resourceCulture);

		public static Bitmap icon_editor_32x32 => (Bitmap)ResourceManager.GetObject("icon_editor_32x32", resourceCulture);

		public static Bitmap icon_exporter_16x16 => (Bitmap)ResourceManager.GetObject("icon_exporter_16x16", resourceCulture);

		public static Bitmap icon_exporter_32x32 => (Bitmap)ResourceManager.GetObject("icon_exporter_32x32", resourceCulture);

		public static Bitmap icon_info_16x16 => (Bitmap)ResourceManager.GetObject("icon_info_16x16", resourceCulture);

		public static Bitmap icon_info_32x32 => (Bitmap)ResourceManager.GetObject("icon_info_32x32", resourceCulture);

		public static Bitmap icon_renamer_16x16 => (Bitmap)ResourceManager.GetObject("icon_renamer_16x16", resourceCulture);

		public static Bitmap icon_renamer_32x32 => (Bitmap)ResourceManager.GetObject("icon_renamer_32x32", resourceCulture);

		public static Bitmap icon_replacer_16x16 => (Bitmap)ResourceManager.GetObject("icon_replacer_16x16", resourceCulture);

		public static Bitmap icon_replacer_32x32 => (Bitmap)ResourceManager.GetObject("icon_replacer_32x32", resourceCulture);

		public static Bitmap idw => (Bitmap)ResourceManager.GetObject("idw", resourceCulture);

		public static Bitmap idw_16x16 => (Bitmap)ResourceManager.GetObject("idw_16x16", resourceCulture);

		public static Bitmap insert_prefix => (Bitmap)ResourceManager.GetObject("insert_prefix", resourceCulture);

		public static Bitmap insert_suffix => (Bitmap)ResourceManager.GetObject("insert_suffix", resourceCulture);

		public static Bitmap ipt => (Bitmap)ResourceManager.GetObject("ipt", resourceCulture);

		public static Bitmap ipt_16x16 => (Bitmap)ResourceManager.GetObject("ipt_16x16", resourceCulture);

		public static Bitmap ipt1 => (Bitmap)ResourceManager.GetObject("ipt1", resourceCulture);

		public static Bitmap ischecked => (Bitmap)ResourceManager.GetObject("ischecked", resourceCulture);

		public static Bitmap layout_edit => (Bitmap)ResourceManager.GetObject("layout_edit", resourceCulture);

		public static Bitmap layout_header => (Bitmap)ResourceManager.GetObject("layout_header", resourceCulture);

		public static Bitmap lib => (Bitmap)ResourceManager.GetObject("lib", resourceCulture);

		public static Bitmap mail_queue_16x16 => (Bitmap)ResourceManager.GetObject("mail_queue_16x16", resourceCulture);

		public static Bitmap mail_queue_32x32 => (Bitmap)ResourceManager.GetObject("mail_queue_32x32", resourceCulture);

		public static Bitmap mail_reply_sender => (Bitmap)ResourceManager.GetObject("mail_reply_sender", resourceCulture);

		public static Bitmap mail_send_receive_16x16 => (Bitmap)ResourceManager.GetObject("mail_send_receive_16x16", resourceCulture);

		public static Bitmap mail_send_receive_32x32 => (Bitmap)ResourceManager.GetObject("mail_send_receive_32x32", resourceCulture);

		public static Bitmap megapart_500x170 => (Bitmap)ResourceManager.GetObject("megapart_500x170", resourceCulture);

		public static Bitmap page_edit => (Bitmap)ResourceManager.GetObject("page_edit", resourceCulture);

		public static Bitmap prt => (Bitmap)ResourceManager.GetObject("prt", resourceCulture);

		public static Bitmap run_build_16x16 => (Bitmap)ResourceManager.GetObject("run_build_16x16", resourceCulture);

		public static Bitmap run_build_32x32 => (Bitmap)ResourceManager.GetObject("run_build_32x32", resourceCulture);

		public static Bitmap select_all => (Bitmap)ResourceManager.GetObject("select_all", resourceCulture);

		public static Bitmap tab_go => (Bitmap)ResourceManager.GetObject("tab_go", resourceCulture);

		public static Bitmap table_col_select => (Bitmap)ResourceManager.GetObject("table_col_select", resourceCulture);

		public static Bitmap table_column_reset => (Bitmap)ResourceManager.GetObject("table_column_reset", resourceCulture);

		public static Bitmap table_column_select => (Bitmap)ResourceManager.GetObject("table_column_select", resourceCulture);

		public static Bitmap table_column_show => (Bitmap)ResourceManager.GetObject("table_column_show", resourceCulture);

		public static Bitmap table_edit => (Bitmap)ResourceManager.GetObject("table_edit", resourceCulture);

		public static Bitmap user_home => (Bitmap)ResourceManager.GetObject("user_home", resourceCulture);

		public static Bitmap view_calendar_16x16 => (Bitmap)ResourceManager.GetObject("view_calendar_16x16", resourceCulture);

		public static Bitmap view_calendar_32x32 => (Bitmap)ResourceManager.GetObject("view_calendar_32x32", resourceCulture);

		public static Bitmap view_calendar_todo_16x16 => (Bitmap)ResourceManager.GetObject("view_calendar_todo_16x16", resourceCulture);

		public static Bitmap view_calendar_todo_32x32 => (Bitmap)ResourceManager.GetObject("view_calendar_todo_32x32", resourceCulture);

		public static Bitmap view_calendar_workweek_2 => (Bitmap)ResourceManager.GetObject("view_calendar_workweek_2", resourceCulture);

		public static Bitmap view_refresh_16x16 => (Bitmap)ResourceManager.GetObject("view_refresh_16x16", resourceCulture);

		public static Bitmap view_refresh_32x32 => (Bitmap)ResourceManager.GetObject("view_refresh_32x32", resourceCulture);

		public static Bitmap vir => (Bitmap)ResourceManager.GetObject("vir", resourceCulture);

		public static Bitmap visible => (Bitmap)ResourceManager.GetObject("visible", resourceCulture);

		public static Bitmap 로고_1 => (Bitmap)ResourceManager.GetObject("로고_1", resourceCulture);
	}
}
