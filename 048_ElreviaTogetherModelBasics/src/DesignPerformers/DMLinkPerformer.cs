using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
	/// <summary>
	/// The performer is the main default performer for any diagram
	/// link symbols.
	/// </summary>
	public class DMLinkPerformer : BasicLinkPerformer
	{
		/// <summary>
		/// Allowed link participant roles.
		/// </summary>
		protected enum ParticipantRole
		{
			Source = 1,
			Destination = 2,
			DESTINATION = Destination
		};



		protected override string GetSource(Element link)
		{
			return getParticipant(link, ParticipantRole.Source);
		}

		protected override string GetDestination(Element link)
		{
			return getParticipant(link, ParticipantRole.Destination);
		}

		/// <summary>
		/// Without both new ends, setting is allowed as is. Otherwise the parent container decides,
		/// checking a link template built from the new ends.
		/// </summary>
		protected override bool CanSetParticipants(Entity link, Entity newSource, Entity newDest)
		{
			bool canSet = true;

			if (null != newSource && null != newDest)
			{
				Entity template = GetTemplate(link);
				TemplateHelper.CreateTemplateForLink(ref template, newSource, newDest);
				template.setObjectPropertyValue("setParticipant", true);

				string registrationClass = link.getPropertyValue("$registrationClass");
				canSet = ((Container)link.getParent()).canCreateChildEntity(registrationClass, template);
			}
			return canSet;
		}

		/// <summary>
		/// Source is set before destination. When the source step fails, the destination is left
		/// untouched.
		/// </summary>
		protected override bool SetParticipants(Entity link, Entity newSource, Entity newDestination)
		{
			return setParticipant(link,newSource, ParticipantRole.Source) && 
				   setParticipant(link,newDestination, ParticipantRole.Destination);
		}


		/// <summary>
		/// Gets the readable UIN for the link participant role, or null, if the role contains broken reference.
		/// </summary>
		/// <param name="link">The link.</param>
		/// <param name="role">The role of link participant.</param>
		/// <returns>The UIN of the link participant for given role, or null.</returns>
		protected virtual string getParticipant(Element link, ParticipantRole role)
		{
			string participantUin = null;
			IDSDiagramElement dsElement = DMPerformerUtil.FindDSElement(link) as IDSDiagramElement;
			if (dsElement != null)
			{
				// A participant that is a package's default diagram is reported as that package's
				// UIN. Any other uid is converted directly.
				string uid = ParticipantRole.Source == role ? dsElement.getSource() : dsElement.getDestination();
				if (uid != null)
				{
					IDSElement participant = DesignModelAccess.Model.FindByUid(uid);
					if (participant != null 
						&& participant is IDSDiagram 
						&& true.ToString() == participant.getProperty("$defaultDiagram"))
					{
						// this is the default diagram of parent package.
						// Find corresponding UML package for given diagram.
						Entity parent = (Entity)ModelAccess.getInstance().findElement(participant.Parent.Id);
						if (parent != null)
						{
							participantUin = parent.getUniqueName().getUin();
						}
					}

					if (participantUin == null)
					{
						participantUin = DSUtils.UinHelper.getUin(uid);
					}
				}
			}
			return participantUin;
		}

		/// <summary>
		/// Sets new participant in specified role for the given link.
		/// </summary>
		/// <param name="link">The UML link to set participant for.</param>
		/// <param name="newParticipant">The new participant, or null.</param>
		/// <param name="role">The link role of new participant.</param>
		/// <returns>True on success, false otherwise.</returns>
		protected virtual bool setParticipant(Entity link, Entity newParticipant, ParticipantRole role)
		{
			bool retVal = false;

			string oldParticipantUin = getParticipant(link, role);

			// reset participant
			if(null == newParticipant)
			{
				setParticipantUid(link, null, role);
			}
			else
			{
				string newParticipantUin = newParticipant.getUniqueName().getUin();

				if(null ==  oldParticipantUin && null == newParticipant
					|| null != oldParticipantUin && null != newParticipant && oldParticipantUin == newParticipant.getUniqueName().getUin())
				{
					retVal = true;
				}
				else
				{
					// A package is replaced by its default class diagram when one exists.
					// Otherwise the package itself is used.
					if(newParticipant.getUniqueName().getMetaclass() == "Package")
					{
						// Find it's default diagram instead of package
						Entity defaultDiagram = ModelSearchHelper.FindDefaultClassDiagram(newParticipant);
						if(defaultDiagram != null)
						{
							newParticipant = defaultDiagram;
							newParticipantUin = newParticipant.getUniqueName().getUin();
						}
					}

					// old value is null or empty, and new value is OK
					if(null ==  oldParticipantUin && null != newParticipant)
					{
						retVal = setParticipantUid(link, DSUtils.UinHelper.getUid(newParticipantUin), role);
					}
					else if(null != oldParticipantUin && null == newParticipant)
					{
						retVal = setParticipantUid(link, null, role);
					}
					// both new value and old value are defined
					else if(null != oldParticipantUin && null != newParticipant)
					{
						retVal = replaceParticipant(link, oldParticipantUin, newParticipantUin, role);
					}
				}

			}
			return retVal;
		}


		/// <summary>
		/// Sets new participant UID in specified role for the given UML link.
		/// </summary>
		/// <param name="link">The UML link participant is to be set for.</param>
		/// <param name="uid">The UID of the new participant, or null.</param>
		/// <param name="role">The link role for new participant.</param>
		/// <returns>True on success, false otherwise.</returns>
		protected virtual bool setParticipantUid(Entity link, string uid, ParticipantRole role)
		{
			bool retVal = true;
			IDSDiagramElement dsElement = DMPerformerUtil.FindDSElement(link) as IDSDiagramElement;
			if (dsElement != null)
			{
				if (ParticipantRole.Source == role)
				{
					dsElement.setSource(uid);
				}
				else
				{
					dsElement.setDestination(uid);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Sets new participant UIN in specified role for given UML link.
		/// </summary>
		/// <param name="link">The UML link participant is to be set for.</param>
		/// <param name="oldParticipantUin">The UIN of the current participant.</param>
		/// <param name="newParticipantUin">The UIN of the new participant.</param>
		/// <param name="role">The link role for new participant.</param>
		/// <returns>True on success, false otherwise.</returns>
		protected virtual bool replaceParticipant(Entity link, string oldParticipantUin, string newParticipantUin, ParticipantRole role)
		{
			// Returns false when the UINs are equal or the link has no design element.
			bool retVal = false;

			if(oldParticipantUin == newParticipantUin)
			{
				return false;
			}

			IDSDiagramElement dsElement = DMPerformerUtil.FindDSElement(link) as IDSDiagramElement;
			if (dsElement != null)
			{
				if (ParticipantRole.Source == role)
				{
					dsElement.setSource(DSUtils.UinHelper.getUid(newParticipantUin));
				}
				else
				{
					dsElement.setDestination(DSUtils.UinHelper.getUid(newParticipantUin));
				}
				retVal = true;
			}
			return retVal;
		}
	}
}
