/*
 * Sends in-app notifications about translation projects after the view's object space saves.
 * Before the commit, the Committing handler sorts modified projects into two lists: new projects,
 * and existing projects whose statusChanged flag is set, when the status setting is on. After the
 * commit, SendNotifications opens a separate object space and reloads each listed project there.
 * For each one it creates a MyNotification for the responsible person's users and for
 * contractor-type users, excluding the current user, and commits them. The two lists are the state
 * shared between the handlers, so Committing must run before Committed for each save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using ComponentModel = System.ComponentModel;
using DevExpress.Xpo;
using NorneVio.Module.BusinessObjects;
using NorneVio.Module.BusinessObjects.Doc;
using NorneVio.Module.BusinessObjects.Other;
using DevExpress.Persistent.Base;
using NorneVio.Module.BusinessObjects.Enums;
using DevExpress.ExpressApp.Xpo;
using DevExpress.ExpressApp.Utils;

namespace NorneVio.Module.Controllers.Doc
{
	public class TranslationProjectNotificationsController : ViewController
	{
		/// <summary>
		/// Filled in Committing and read in Committed; holds projects from the view's space, not
		/// from the notification space.
		/// </summary>
		private List<TranslationProject> sendNotificationsByStatus;
		private List<TranslationProject> sendNotificationsByNewEntity;
		private ComponentModel.IContainer components;

		public TranslationProjectNotificationsController()
		{
			InitializeComponent();

			TargetObjectType = typeof(BusinessObjects.Doc.TranslationProject);
		}

		protected override void OnActivated()
		{
			base.OnActivated();

			// With an empty connection string, or one containing "cpSQLCEProvider", the handlers
			// are never attached, so no notifications are sent.
			if (Helpers.Helpers.IsNullOrWhiteSpace(Application.ConnectionString) ||
				Application.ConnectionString.Contains("cpSQLCEProvider"))
				return;

			// Both handlers are attached to the same space, so each save first gathers projects
			// and then sends notifications for exactly those projects.
			ObjectSpace.Committing += ObjectSpace_Committing;
			ObjectSpace.Committed += ObjectSpace_Committed;
		}

		protected override void OnViewControlsCreated()
		{
			base.OnViewControlsCreated();
		}

		/// <summary>
		/// Because os is a different object space, committing it does not raise this controller's
		/// handlers, which are attached to the view's ObjectSpace.
		/// </summary>
		private void SendNotifications()
		{
			if (Application == null || Application.ObjectSpaceProvider == null)
				return;

			// Создаём новый ObjectSpace, независимый от текущего. 
			IObjectSpace os = Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false);
			try
			{

			// Для того чтобы получать настройки программы (в том числе и настройки отправки сообщений по электронной почте),
			// будем использовать объект типа User.

			User sett = os.GetObjects<User>().FirstOrDefault();
			if (sett == null)
				return;

			// All users are loaded once and filtered in memory for every project.
			List<PermissionPolicyUserEvvavo> users = os.GetObjects<PermissionPolicyUserEvvavo>().ToList();
			PermissionPolicyUserEvvavo currentUser = (PermissionPolicyUserEvvavo)DevExpress.ExpressApp.SecuritySystem.CurrentUser;
			foreach (TranslationProject translationProject in sendNotificationsByNewEntity)
			{
				// Получаем объект из другого контекста.
				// Советую всегда строго сохранять логику работы с одним контекстом.
				// Объекты из других контекстов получать нельзя, иначе можно столкнуться с проблемами конкурентного доступа.
				TranslationProject tpo = os.GetObject<TranslationProject>(translationProject);

				if (tpo != null)
				{
					//отправим уведомления:

					//1. уведомление Responsible person
					List<PermissionPolicyUserEvvavo> recipients = new List<PermissionPolicyUserEvvavo>();
					if (tpo.ResponsiblePerson != null)
					{
						// The responsible person is matched by Contractor, so every login linked
						// to that contractor is notified except the one who made the save.
						var recipientsTemp = users.Where(x => x.Contractor == tpo.ResponsiblePerson && x.UserName != currentUser.UserName).ToList();
						if (recipientsTemp.Any())
						{
							recipients.AddRange(recipientsTemp);
						}
					}

					//2. уведомления 'NotificationsStaff'
					if (sett.NotificationsStaffCreatedJobs)
					{
						// Staff are users whose contractor has ContractorType.Contractor. This
						// group is added for new projects only when NotificationsStaffCreatedJobs
						// is on.
						foreach (PermissionPolicyUserEvvavo appUser in users.Where(x => x.Contractor != null &&
														x.Contractor.ContractorType == ContractorType.Contractor && x.UserName != currentUser.UserName))
						{
							// Duplicates are removed by UserName. For example, a responsible
							// person who is also a contractor-type user gets one notification, not
							// two.
							if (recipients.FirstOrDefault(x => x.UserName == appUser.UserName) == null)
							{
								recipients.Add(appUser);
							}
						}
					}

					//3. уведомляем пользователей
					if (recipients.Any())
					{
						foreach (PermissionPolicyUserEvvavo item in recipients)
						{
							MyNotification notification = os.CreateObject<MyNotification>();

							notification.LinkedObjectType = NotificationLinkedObjectType.TranslationProject;
							notification.TranslationProject = tpo;
							notification.AlarmTime = DateTime.Now;
							string customerName = translationProject.Customer == null ? "n/a" : translationProject.Customer.Name;
							notification.NotificationMessage = string.Format("A new project nr. {0} (customer: {1}) has been created by {2}. " +
								"Current status is {3}.", tpo.DocNum, customerName,
								translationProject.ModifiedBy, CaptionHelper.GetDisplayText(tpo.Status));

							notification.User = item;
						}
						;
						// The flag is cleared on the copy in os and on the view's own copy;
						// it stays set when no recipient was found.
						tpo.statusChanged = false;
						translationProject.statusChanged = false;
					}
				}
			}

			// Status changes go only to contractor-type users, not to the responsible person, and
			// they are not gated by NotificationsStaffCreatedJobs.
			foreach (TranslationProject translationProject in sendNotificationsByStatus)
			{
				// Получаем объект из другого контекста.
				// Советую всегда строго сохранять логику работы с одним контекстом.
				// Объекты из других контекстов получать нельзя, иначе можно столкнуться с проблемами конкурентного доступа.
				TranslationProject tpo = os.GetObject<TranslationProject>(translationProject);

				if (tpo != null)
				{
					//отправим уведомления:

					//1. уведомления 'NotificationsStaff'
					List<PermissionPolicyUserEvvavo> recipients = new List<PermissionPolicyUserEvvavo>();
					foreach (PermissionPolicyUserEvvavo appUser in users.Where(x => x.Contractor != null &&
													x.Contractor.ContractorType == ContractorType.Contractor && x.UserName != currentUser.UserName))
					{
						if (recipients.FirstOrDefault(x => x.UserName == appUser.UserName) == null)
						{
							recipients.Add(appUser);
						}
					}

					//2. уведомляем пользователей
					if (recipients.Any())
					{
						foreach (PermissionPolicyUserEvvavo item in recipients)
						{
							MyNotification notification = os.CreateObject<MyNotification>();

							notification.LinkedObjectType = NotificationLinkedObjectType.TranslationProject;
							notification.TranslationProject = tpo;
							notification.AlarmTime = DateTime.Now;
							string customerName = tpo.Customer == null ? "n/a" : tpo.Customer.Name;
							notification.NotificationMessage = string.Format("Status has been changed for a project nr. {0} (customer: {1})" +
								" by {2}. Current status is {3}.", tpo.DocNum, customerName, tpo.ModifiedBy, CaptionHelper.GetDisplayText(tpo.Status));

							notification.User = item;
						}
						;
						tpo.statusChanged = false;
						translationProject.statusChanged = false;
					}
				}
			}

			// The commit runs only if a notification was created or a flag was cleared; os is
			// disposed in every case that reaches this point.
			if (os.IsModified)
			{
				os.CommitChanges();
			}
			}
			finally
			{
			os.Dispose();
			}
		}

		private void ObjectSpace_Committed(object sender, EventArgs e)
		{
			SendNotifications();
		}

		private void ObjectSpace_Committing(object sender, ComponentModel.CancelEventArgs e)
		{
			// Both lists are recreated on every commit, so projects from an earlier save are not
			// notified again.
			sendNotificationsByStatus = new List<TranslationProject>();
			sendNotificationsByNewEntity = new List<TranslationProject>();
			// Without a User settings object the lists stay empty, so Committed sends nothing.
			User sett = ObjectSpace.GetObjects<User>().FirstOrDefault();
			if (sett == null)
				return;

			if (ObjectSpace.ModifiedObjects == null)
				return;

			foreach (object obj in ObjectSpace.ModifiedObjects)
			{
				if (obj is TranslationProject)
				{
					TranslationProject project = (TranslationProject)obj;

					// New projects are always listed; only the staff part of their recipients
					// depends on a setting.
					if (ObjectSpace.IsNewObject(project))
					{
						sendNotificationsByNewEntity.Add(project);
					}
					else
					{
						// Existing projects are listed only when their statusChanged flag is set
						// and NotificationsStaffStatusJobs is on.
						if (project.statusChanged && sett.NotificationsStaffStatusJobs)
							sendNotificationsByStatus.Add(project);
					}
				}

			}
		}

		/// <summary>
		/// Отписка от событий контроллера при деактивации контроллера.
		/// </summary>
		protected override void OnDeactivated()
		{
			// Detaching here keeps a deactivated controller from gathering and sending
			// notifications for later saves of the space.
			ObjectSpace.Committing -= ObjectSpace_Committing;
			ObjectSpace.Committed -= ObjectSpace_Committed;
			base.OnDeactivated();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new ComponentModel.Container();
		}
	}
}
